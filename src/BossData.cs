/*
 * ScriptableObject table. Each serialized row holds the life, attack turn, move turn and move type
 * for three bosses, numbered 1 to 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossData : ScriptableObject
{
    [Serializable]
    public class Attribute
    {
        public int Boss1Life;
        public int Boss1AttactTurn;
        public int Boss1MoveTurn;

        public int Boss2Life;
        public int Boss2AttactTurn;
        public int Boss2MoveTurn;

        public int Boss3Life;
        public int Boss3AttactTurn;
        public int Boss3MoveTurn;

        public int Boss1MoveType;
        public int Boss2MoveType;
        public int Boss3MoveType;
    }

    public List<Attribute> data = new List<Attribute>();
}
