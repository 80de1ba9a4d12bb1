// Stand-ins for the store plug-ins: Anti-Cheat Toolkit's obscured types (hold the value),
// UnbiasedTime (the device clock), InternetReachabilityVerifier (offline), and the FPS counter.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;
        ObscuredInt(int v) { value = v; }
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt v) { return v.value; }
    }

    public struct ObscuredFloat
    {
        readonly float value;
        ObscuredFloat(float v) { value = v; }
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
        public static implicit operator float(ObscuredFloat v) { return v.value; }
    }
}

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();
    public DateTime Now() { return DateTime.Now; }
}

// These machines are offline: the network is never verified unless a test sets it.
public class InternetReachabilityVerifier
{
    public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }
    public static readonly InternetReachabilityVerifier Instance = new InternetReachabilityVerifier();
    public Status status = Status.Offline;
}

public class HUDFPS : MonoBehaviour
{
    public int frames;
    void Update() { frames++; }
}
