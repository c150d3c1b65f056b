/*
 * Copies x, y and z between the data model's Position and Unity's Vector3 in both directions.
 */
using RTS.DataModel;
using UnityEngine;

namespace RTS.Logic
{
    public static class PositionExtensions
    {
        public static Position ToPosition(this Vector3 pos)
        {
            return new Position(pos.x, pos.y, pos.z);
        }

        public static Vector3 ToVector3(this Position pos)
        {
            return new Vector3(pos.X, pos.Y, pos.Z);
        }
    }
}
