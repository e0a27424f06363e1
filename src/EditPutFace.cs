using UnityEngine;

public class EditPutFace : MonoBehaviour {}
