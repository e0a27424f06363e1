using UnityEngine;

public class EditPlayPause : MonoBehaviour {}
