using System;

public class CountryData : IReuseCellData
{
    public int m_Index = 0;
    /// <summary>
    /// Index is the reuse grid cell position, not the country index.
    /// </summary>
    public int Index { get { return m_Index; } set { m_Index = value; } }

    /// <summary>
    /// AssignTransport compares this with assignedCountryData.index to pick the transports assigned
    /// to this country.
    /// </summary>
    public int index; 
    public int contractState; // ContractState 참조
    public int contractTime;

    public int exportTotal;

    public int politicResetTime;
    public int diseaseResetTime;
    public int disasterResetTime;
    public int politicRecoverTime;
    public int diseaseRecoverTime;
    public int disasterRecoverTime;

    public bool isRecoveringPolitic;  // false일 때 정상 , true일 때 회복중
    public bool isRecoveringDisease;  // false일 때 정상 , true일 때 회복중
    public bool isRecoveringDisaster;  // false일 때 정상 , true일 때 회복중

    public bool isNewNeeds;
    public int newNeedsTimer;

    public int weightType;
}
