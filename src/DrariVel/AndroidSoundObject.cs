using System.Collections.Generic;

namespace DrariVel
{
    /// <summary>
    /// The native handles loaded for one sound.
    /// </summary>
    public class AndroidSoundObject
    {
        public List<int> vSoundIndexs = new List<int>();
    }
}
