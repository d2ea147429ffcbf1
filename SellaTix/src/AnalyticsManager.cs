/*
 * Scene singleton whose static Init call has an empty body.
 */
using UnityEngine;

public class AnalyticsManager : MonoSingleton<AnalyticsManager>
{
    public static void Init()
    {
    }
}
