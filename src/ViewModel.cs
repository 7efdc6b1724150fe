/*
 * Groups the loaded song list and the singer queue in one object.
 */
using System.Collections.Generic;

namespace LanlaZa
{
    public class ViewModel
    {
        public List<KaraokeSong> songs = new List<KaraokeSong>();
        public SingerQueue singerQueue = new SingerQueue();

    }
}
