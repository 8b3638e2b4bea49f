using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Tilemaps;

//Template and code for creating a hexagonal tilemap in a rule tile
namespace UnityEngine
{
    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        /// <summary>
        /// Rule neighbor values come from T; sealed so subclasses cannot change it.
        /// </summary>
        public sealed override Type m_NeighborType { get { return typeof(T); } }
    }
}
