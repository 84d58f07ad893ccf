/*
 * Walks a pedestrian along the children of a waypoint container, snapping it to the ground each
 * physics step and turning it toward the current waypoint at a capped rate. Entering the current
 * waypoint's trigger moves the index forward or back, and once the index leaves the list the
 * pedestrian stops. A collision with any rigidbody swaps in a ragdoll and turns this object off.
 * Awake builds the visible model as a child and must run before the others, because they use the
 * waypoints and renderer it sets up.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class ACPedestrian : MonoBehaviour {

  public GameObject waypointContainer;

  public bool forwards = true;
  public int startingWaypoint;

  private int currentWaypoint;

  private Animation animationControl;
  private SkinnedMeshRenderer skinnedMeshRenderer;

  public float walkSpeed = 1.5f;
  public float turnSpeed = 1f;

  public GameObject ragdollPrefab;
  public GameObject modelPrefab;

  public Material modelMaterial;

  private bool isDead;

  private List<Transform> waypoints = new List<Transform>();

  public void Awake() {
    GetWaypoints();

    currentWaypoint = startingWaypoint;

    // The model is placed 0.95 below this object and turned 180 degrees around Y to face forward.
    Vector3 spawnPoint = transform.position + new Vector3(0, -0.95f, 0);
    Quaternion spawnRot = transform.rotation * Quaternion.Euler(0, 180, 0);

    GameObject objectCopy = (GameObject)Instantiate(modelPrefab, spawnPoint, spawnRot);
    objectCopy.transform.parent = transform;
    foreach(SkinnedMeshRenderer skinnedRenderer in objectCopy.GetComponentsInChildren<SkinnedMeshRenderer>()) {
      skinnedRenderer.material = modelMaterial;
    }

    // The Animation and renderer come from the spawned model, so the walk clip plays on it.
    animationControl = GetComponentInChildren<Animation>();
    skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
    animationControl.Play("walk");
  }

  public void GetWaypoints() {
    // GetComponentsInChildren also returns the container itself and any nested children; the
    // container is skipped and the rest are used in the order returned.
    Transform[] childTransforms = waypointContainer.GetComponentsInChildren<Transform>();

    waypoints.Clear();
    foreach(Transform child in childTransforms) {
      if(child != waypointContainer.transform) {
        // Waypoint markers are hidden in play, so each child needs a Renderer.
        child.GetComponent<Renderer>().enabled = false;

        waypoints.Add(child);
      }
    }
  }

  public void OnTriggerEnter(Collider other) {
    // Only the current waypoint's collider counts, so passing through other waypoints does not
    // skip ahead.
    if(IsCurWayValid() && waypoints[currentWaypoint].GetComponent<Collider>() == other) {
      if(forwards) {
        currentWaypoint = currentWaypoint + 1;
      }
      else {
        currentWaypoint = currentWaypoint - 1;
      }
    }
  }
  
  public void OnCollisionEnter(Collision other) {
    if(other.rigidbody != null && !isDead) {
      isDead = true;
      Ragdoll();
    }
  }
  
  public void Ragdoll() {
      // The ragdoll uses the same 0.95 downward offset as the model and gets the same material.
      GameObject objectCopy = (GameObject)Instantiate(ragdollPrefab, transform.position - new Vector3(0, 0.95f, 0), transform.rotation);
      foreach(SkinnedMeshRenderer skinnedRenderer in objectCopy.GetComponentsInChildren<SkinnedMeshRenderer>()) {
        skinnedRenderer.material = modelMaterial;
      }
      skinnedMeshRenderer.enabled = false;
      gameObject.SetActive(false);
  }

  public void FixedUpdate() {
    // Once past the last or first waypoint, or dead, the pedestrian stops moving.
    if(!IsCurWayValid() || isDead) {
      return;
    }

    NavigateTowardsWaypoint();
  }

  public void NavigateTowardsWaypoint() {
    RaycastHit hit;
    bool success;
    int layerMask = 1 << LayerMask.NameToLayer("Pedestrian");
    // The ground ray ignores the Pedestrian layer, so it does not land on this or another
    // pedestrian.
    layerMask = ~layerMask;
    success = Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, layerMask);

    if(success) {
      //Find ground that we hit
      Rigidbody rb = GetComponent<Rigidbody>();
      // The body is held 1 unit above the hit point; if the ray finds no ground, it neither moves
      // nor turns.
      rb.position = hit.point + new Vector3(0, 1f, 0);

      //Move forward relative to rotation
      Vector3 movementVector = transform.forward * walkSpeed;

      // In FixedUpdate Time.deltaTime is the fixed step: at 1.5 speed and 0.02 seconds the body
      // moves 0.03 units per step.
      rb.position += movementVector * Time.deltaTime;

      Transform curWay = waypoints[currentWaypoint];
      // The waypoint is moved to the pedestrian's own height so the turn stays around the vertical
      // axis.
      Vector3 flattenedPoint = new Vector3(curWay.position.x, transform.position.y, curWay.position.z);

      {
        Vector3 flatDirNorm = (flattenedPoint - transform.position).normalized;

        Quaternion forwardRot = new Quaternion(0, 0, 0, 0);
        Quaternion flattenedRot = new Quaternion(0, 0, 0, 0);

        forwardRot.SetLookRotation(transform.forward);
        flattenedRot.SetLookRotation(flatDirNorm);
        // RotateTowards turns at most turnSpeed degrees per step: 1 degree at 0.02 seconds is 50
        // degrees per second.
        rb.rotation = Quaternion.RotateTowards(forwardRot, flattenedRot, turnSpeed);
      }
    }
  }

  public bool IsCurWayValid() {
    // Valid means an index from 0 to Count - 1; moving past either end stops FixedUpdate.
    return currentWaypoint > -1 && currentWaypoint < waypoints.Count;
  }
}
