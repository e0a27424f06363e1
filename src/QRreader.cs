using UnityEngine;

public class QRreader : MonoBehaviour {}
