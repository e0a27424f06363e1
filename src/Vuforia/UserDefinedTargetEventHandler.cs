using UnityEngine;

namespace Vuforia
{
public class UserDefinedTargetEventHandler : MonoBehaviour
{
    public static UserDefinedTargetBuildingBehaviour mTargetBuildingBehaviour;

    void Start()
    {
        mTargetBuildingBehaviour = GetComponent<UserDefinedTargetBuildingBehaviour>();
    }
}
}
