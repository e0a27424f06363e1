using UnityEngine;

public class ColliderMoreInfo : MonoBehaviour {}
