using UnityEngine;

public class EditUIGridGenerator : MonoBehaviour {}
