/*
 * Serializable holder for a single tip text.
 */
using System;
using UnityEngine;

[Serializable]
public class TipInfo
{
    public string mTip;          // tip
}
