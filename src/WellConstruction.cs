/*
 * Builds a well piece by piece when this object enters a trigger tagged "Well", shrinking itself
 * as it hands out parts. OnTriggerEnter records the well, counts its children and starts
 * ConstructionMagic. For one child, ConstructionMagic clones placingPrefab, gives the clone that
 * child's mesh, material and rotation, and tweens it to the child's position and scale. When each
 * move tween finishes, it advances current and calls ConstructionMagic again, so pieces are placed
 * strictly one after another. The chain ends when every child has a piece or a level cap is
 * reached; WaitForComplete then reports the level finished three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public class WellConstruction : MonoBehaviour
{
    public GameObject placingPrefab;
    public GameObject level5NewCamTarget;
    public GameObject level6NewCamTarget;

    /// <summary>
    /// Duration in seconds of each piece's scale and move tweens, so it also sets the pace of the
    /// whole chain.
    /// </summary>
    [Range(0.1f, 3.0f)] public float timeSpeed = 0.5f;
    public bool isAllow;
    private int total;
    private int current;
    private GameObject well;

    Vector3 currentPos;
    Vector3 currentScale;

    Vector3 orgScale;
    Quaternion currentRot;

    public void OnTriggerEnter(Collider other)
    {
        print("Trigger entered with: " + other.gameObject.name);
        if (other.tag == "Well")
        {
            if (isAllow)
            {
                // Retagging stops a second entry from restarting construction on the same well.
                other.tag = "Untagged";
                well = other.gameObject;
                GameObject.FindGameObjectWithTag("Blinking").gameObject.SetActive(false);
                total = well.transform.childCount;
                current = 0;
                // Shrinking starts from this object's scale at the moment of entry.
                orgScale = transform.localScale;
                ConstructionMagic(current);

                if (Preferences.Instance.Level == 5)
                {
                    FindObjectOfType<FreeLookCam>().SetTarget(level5NewCamTarget.transform);
                }
                else if(Preferences.Instance.Level == 6)
                {
                    FindObjectOfType<FreeLookCam>().SetTarget(level6NewCamTarget.transform);
                }

                FindObjectOfType<FreeLookCam>().GetComponent<ProtectCameraFromWallClip>().closestDistance = 40;
            }
        }
    }

    /// <summary>
    /// n always equals current here, because both callers pass current.
    /// </summary>
    void ConstructionMagic(int n)
    {
        // Only this path hides the renderer; the level caps below end the chain with the mesh
        // still visible.
        if (n >= total)
        {
            transform.GetComponent<MeshRenderer>().enabled = false;
            StartCoroutine(WaitForComplete());
            placingPrefab.SetActive(false);
            return;
        }
        // On levels 6 and 7 construction stops after a fixed number of pieces even if the well has
        // more children.
        if (Preferences.Instance.Level == 6)
        {
            if (n >= 176)
            {
                StartCoroutine(WaitForComplete());
                placingPrefab.SetActive(false);
                return;
            }
        }
        else if (Preferences.Instance.Level == 7)
        {
            if (n >= 159)
            {
                StartCoroutine(WaitForComplete());
                placingPrefab.SetActive(false);
                return;
            }
        }
        // Each step removes one total-th of the current scale, not of the starting one, so the
        // shrink is geometric: with total 4 and scale 1 it goes 0.75, 0.5625, about 0.42, and
        // never reaches zero.
        orgScale -= new Vector3(orgScale.x / total, orgScale.y / total, orgScale.z / total);
        transform.DOScale(orgScale, timeSpeed);
        currentPos = well.transform.GetChild(current).transform.position;
        currentRot = well.transform.GetChild(current).transform.rotation;
        currentScale = well.transform.GetChild(current).transform.localScale;
        // The piece appears at this object's position and then flies to the child's position.
        GameObject piece = Instantiate(placingPrefab, transform.position, currentRot);

        piece.GetComponent<MeshRenderer>().material = well.transform.GetChild(current).GetComponent<MeshRenderer>().material;
        piece.transform.SetParent(well.transform);
        piece.GetComponent<MeshFilter>().mesh = well.transform.GetChild(current).GetComponent<MeshFilter>().mesh;
        piece.transform.rotation = currentRot;

        piece.transform.DOScaleX(currentScale.x, timeSpeed);
        piece.transform.DOScaleY(currentScale.y, timeSpeed);
        piece.transform.DOScaleZ(currentScale.z, timeSpeed);

        // The next piece starts only when this move completes, so the chain runs strictly one
        // piece at a time.
        piece.transform.DOMove(currentPos, timeSpeed).OnComplete(delegate
        {
            current++;
            ConstructionMagic(current);
        });

    }

    IEnumerator WaitForComplete()
    {
        yield return new WaitForSeconds(3f);
        FindObjectOfType<GameManager>().LevelComplete();
    }
}
