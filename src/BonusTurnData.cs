/*
 * ScriptableObject table whose rows each hold one integer, NMaxCnt, in the serialized data list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusTurnData : ScriptableObject
{
    [Serializable]
    public class Attribute
    {
        public int NMaxCnt;
    }

    public List<Attribute> data = new List<Attribute>();
}
