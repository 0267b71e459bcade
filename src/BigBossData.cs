/*
 * Table asset of big-boss rows, stored as a Unity ScriptableObject with one Attribute per entry in
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BigBossData : ScriptableObject
{
    [Serializable]
    public class Attribute
    {
        /// <summary>
        /// Each row holds a life value and three attack type/turn pairs in each of three sets,
        /// marked _full, _half and _qua. Which set applies is not chosen in this class.
        /// </summary>
        public int bigBossLife;

        public int bigBossAtttack1Type_full;
        public int bigBossAtttack1Turn_full;
        public int bigBossAtttack2Type_full;
        public int bigBossAtttack2Turn_full;
        public int bigBossAtttack3Type_full;
        public int bigBossAtttack3Turn_full;

        public int bigBossAtttack1Type_half;
        public int bigBossAtttack1Turn_half;
        public int bigBossAtttack2Type_half;
        public int bigBossAtttack2Turn_half;
        public int bigBossAtttack3Type_half;
        public int bigBossAtttack3Turn_half;

        public int bigBossAtttack1Type_qua;
        public int bigBossAtttack1Turn_qua;
        public int bigBossAtttack2Type_qua;
        public int bigBossAtttack2Turn_qua;
        public int bigBossAtttack3Type_qua;
        public int bigBossAtttack3Turn_qua;
    }

    public List<Attribute> data = new List<Attribute>();
}
