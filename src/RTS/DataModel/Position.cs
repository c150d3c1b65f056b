/*
 * A mutable three-float point for the data model; PositionExtensions converts it to and from
 * Vector3.
 */
using UnityEngine;

namespace RTS.DataModel
{
    public struct Position {

        public Position(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }   
}
