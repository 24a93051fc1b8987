/*
 * An empty MonoBehaviour that adds no behaviour when attached.
 */
using UnityEngine;
using System;
[Serializable]
public class ChartBoost:MonoBehaviour
{
}
