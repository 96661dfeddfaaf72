using System;
using UnityEngine;

namespace Memory
{
    /// <summary>
    /// The two faces of a pair.
    /// </summary>
    [Serializable]
    public class MEM_CardDef
    {
        public Sprite m_first;
        public Sprite m_second;
    }
}
