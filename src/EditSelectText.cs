using UnityEngine;

public class EditSelectText : MonoBehaviour {}
