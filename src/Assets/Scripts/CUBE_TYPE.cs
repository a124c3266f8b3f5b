using UnityEngine;
using Random = UnityEngine.Random;
public enum CUBE_TYPE
{    // From worst to BEST
    CUBE_STONE,
    CUBE_GRASS,
    CUBE_DIRT,
    CUBE_RELIC,
    /// <summary>
    /// Keep this last; its value is the number of real cube types before it.
    /// </summary>
    CUBE_COUNT
}
