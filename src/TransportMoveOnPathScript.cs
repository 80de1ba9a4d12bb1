/*
 * Moves a transport sprite on the world map along a straight line between the start country's
 * marker and the assigned country's marker. Init sizes the trip in steps and places the sprite,
 * then starts two per-frame coroutines. One recomputes the unit direction and turns the sprite
 * toward its heading. The other hides the object when no transport is assigned and otherwise
 * re-places it from the saved travel distance. Position is always the leg's origin marker plus the
 * unit direction times step distance times the current step.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TransportMoveOnPathScript : MonoBehaviour {
    public UISprite transportImgSprite;

    public GameObject alertIconObj;

    public bool isAlert;

    public WorldMap worldMapObj;

    public TransportData assignedTransportData;

    private Vector3 targetWayPointPos;

    public float currentStep;

    public int maxStep;

    public float totalDistance;

    public float stepDistance;

    private Vector3 UnitDir;

    public void Init() {
        int countryNum = assignedTransportData.assignedCountryData.index;
        this.targetWayPointPos = this.worldMapObj.mapIconList[countryNum].markerPos.position;
        this.transportImgSprite.spriteName = assignedTransportData.index.ToString();
        this.totalDistance = Vector3.Distance(this.targetWayPointPos, this.worldMapObj.startCountry.markerPos.position);
        int countryDistance = StatManagerScript.statDB.GetCountryDistance(assignedTransportData.assignedCountryData.index);
        int transportSpeed = StatManagerScript.statDB.GetTransportSpeed(assignedTransportData.index);
        // Steps are the country distance divided by the transport speed, rounded up. For example,
        // a distance of 10 at speed 3 gives ceil(3.33) = 4 steps, and each step then covers a
        // quarter of totalDistance on screen.
        this.maxStep = (int)Mathf.Ceil((float)countryDistance / (float)transportSpeed);
        this.stepDistance = this.totalDistance / (float)(this.maxStep);
        this.currentStep = 0;
        // UnitDir is only written by GetTargetPosCoroutine, so this first placement uses whatever
        // direction is currently stored. Later placements inside MoveOnPathCoroutine use the
        // direction set each frame.
        SetTransportPos();
        StartCoroutine(GetTargetPosCoroutine());
        StartCoroutine(MoveOnPathCoroutine());
    }

    public void SetTransportPos() {
        if (assignedTransportData.currentDistance > 0) {
            // Dividing as floats allows positions between steps. A saved distance of 7 at speed 2
            // gives step 3.5.
            this.currentStep = (float)assignedTransportData.currentDistance / (float)StatManagerScript.statDB.GetTransportSpeed(assignedTransportData.index);
        } else {
            this.transform.position = worldMapObj.startCountry.markerPos.position;
        }
        if (assignedTransportData.isDelivering || assignedTransportData.isLoading) {
            this.transform.position = worldMapObj.startCountry.markerPos.position + UnitDir * stepDistance * currentStep;
        }
        // Return and unload legs are measured from the destination marker, because in these states
        // UnitDir points back toward the start.
        if (assignedTransportData.isReturning || assignedTransportData.isUnloading) {
            int countryNum = assignedTransportData.assignedCountryData.index;
            this.transform.position = worldMapObj.mapIconList[countryNum].markerPos.position + UnitDir * stepDistance * currentStep;
        }
    }

    public IEnumerator GetTargetPosCoroutine() {
        yield return null;
        while (true) {
            if (assignedTransportData.isDelivering || assignedTransportData.isLoading) {
                int countryNum = assignedTransportData.assignedCountryData.index;
                this.targetWayPointPos = this.worldMapObj.mapIconList[countryNum].markerPos.position;
                this.UnitDir = this.targetWayPointPos - this.worldMapObj.startCountry.markerPos.position;
                this.UnitDir = this.UnitDir.normalized;
                // Walking transports keep their rotation. All other types turn toward their
                // heading.
                if (this.assignedTransportData.transportType != Enums.TRANSPORT_TYPE.WALK) {
                    Quaternion targetRotation = GetRotationFromVectors(this.transform.position, this.targetWayPointPos);
                    // With a blend factor of deltaTime times 10, the sprite covers about a sixth
                    // of the remaining angle per frame at 60 fps, so turns ease in rather than
                    // snap.
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Time.deltaTime * 10);
                }
            } if (assignedTransportData.isReturning || assignedTransportData.isUnloading) {
                int countryNum = assignedTransportData.assignedCountryData.index;
                this.targetWayPointPos = this.worldMapObj.mapIconList[countryNum].markerPos.position;
                this.UnitDir = this.worldMapObj.startCountry.markerPos.position - this.targetWayPointPos;
                this.UnitDir = this.UnitDir.normalized;
                if (this.assignedTransportData.transportType != Enums.TRANSPORT_TYPE.WALK) {
                    // The arguments are swapped relative to the outbound leg, so the heading
                    // points from the destination back toward the start.
                    Quaternion targetRotation = GetRotationFromVectors(this.targetWayPointPos, this.transform.position);
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation, targetRotation, Time.deltaTime * 10);
                }
            }
            yield return null;
        }
    }

    public IEnumerator MoveOnPathCoroutine() {
        yield return null;
        while (true) {
            if (this.assignedTransportData == null) {
                // Deactivating this GameObject also stops its coroutines in Unity, so this loop
                // does not resume until the coroutines are started again.
                this.gameObject.SetActive(false);
                yield return null;
                continue;
            }
            if (this.assignedTransportData.isAssinged == false) {
                this.gameObject.SetActive(false);
                yield return null;
                continue;
            }
            // The position is refreshed before the pause checks, so a stalled transport is still
            // drawn at its saved distance.
            this.SetTransportPos();
            // The transport holds still while its destination is recovering from politics, disease
            // or disaster, or while its durability is zero or below.
            if (DataManager.Instance.countryDataList[this.assignedTransportData.assignedCountryData.index].isRecoveringPolitic ||
                                        DataManager.Instance.countryDataList[this.assignedTransportData.assignedCountryData.index].isRecoveringDisease ||
                                        DataManager.Instance.countryDataList[this.assignedTransportData.assignedCountryData.index].isRecoveringDisaster) {
                yield return null;
                continue;
            }
            if (this.assignedTransportData.durability <= 0) {
                yield return null;
                continue;
            }
            if (assignedTransportData.isLoading) {
                // Loading and unloading set currentStep to 0 here. The next SetTransportPos
                // recomputes it from currentDistance whenever that is above zero.
                this.currentStep = 0;
                yield return null;
                continue;
            }
            if (assignedTransportData.isDelivering) {
                yield return null;
                continue;
            }
            if (assignedTransportData.isUnloading) {
                this.currentStep = 0;
                yield return null;
                continue;
            }
            if (assignedTransportData.isReturning) {
                yield return null;
                continue;
            }
            yield return null;
        }
    }

    public Quaternion GetRotationFromVectors(Vector2 posStart, Vector2 posEnd) {
        // 57.29578 is 180/π and converts radians to degrees, and the result is the heading
        // measured counterclockwise from +x. Moving right (dx 1, dy 0) gives atan2 = 90°, so z =
        // 0. Moving up (dx 0, dy 1) gives atan2 = 0°, so z = 90.
        return Quaternion.Euler(0f, 0f, 90f - (float)Mathf.Atan2((float)(posEnd.x - posStart.x), (float)(posEnd.y - posStart.y)) * 57.29578f);
    }
}
