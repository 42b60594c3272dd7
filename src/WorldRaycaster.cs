/*
 * A GraphicRaycaster whose priority among raycasters is set per canvas in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class WorldRaycaster : GraphicRaycaster {
    [SerializeField] private int SortOrder;

    public override int sortOrderPriority { get { return SortOrder; } }
}
