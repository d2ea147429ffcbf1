/*
 * A MonoBehaviour component that declares no members of its own.
 */
using UnityEngine;
using TalviTec.GameCardSdk;

public class ExportToPlayFab : MonoBehaviour
{
}
