/*
 * Keeps the singer rotation as an ordered list in which each singer's number matches its 1-based
 * position once a change is finished. addSinger appends with the next number, while moveSinger and
 * processCurrentSinger reorder the list and end with renumberSingers to restore the match.
 * moveSinger finds a singer's position from its number, so it depends on that match from the
 * previous change. addSinger and updateSingerName both reject duplicate names with a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanlaZa
{
    public class SingerQueue
    {
        public List<Singer> singers = new List<Singer>();
        public Singer currentSinger = new Singer();
        
        /// <summary>
        /// Names are compared exactly and case-sensitively, and a duplicate adds nothing and
        /// returns false. The new number is Count + 1, which is the position the appended singer
        /// takes.
        /// </summary>
        public bool addSinger(string singerText, string filename)
        {
            foreach(Singer singr in singers)
            {
                if (singr.name ==  singerText)
                {
                    MessageBox.Show("A singer with that name already exists");
                    return false;
                }
            }

            Singer newSinger = new Singer();
            newSinger.number = singers.Count + 1;
            newSinger.name = singerText;
            newSinger.filename = filename;
            singers.Add(newSinger);
            return true;
        }

        /// <summary>
        /// The check skips the singer at idx, so saving a singer's own unchanged name is allowed.
        /// </summary>
        public bool updateSingerName(int idx, string name)
        {
            foreach (Singer singr in singers)
            {
                if (singr != singers[idx] && singr.name == name)
                {
                    MessageBox.Show("A singer with that name already exists");
                    return false;
                }
            }
            singers[idx].name = name;
            return true;
        }

        /// <summary>
        /// Returns the singer's new 0-based index, or -1 when the move would go past either end.
        /// Example with three singers: moving number 3 "up" gives index 2, removes it, inserts it
        /// at 1 and returns 1, and renumbering then makes it number 2. An unrecognised direction
        /// leaves the order unchanged and returns the current index.
        /// </summary>
        public int moveSinger(Singer singr, string direction)
        {
            int intCurrentIdx = singr.number - 1;

            switch (direction)
            {
                case "up":
                    if (intCurrentIdx == 0) return -1;
                    singers.RemoveAt(intCurrentIdx);
                    singr.number = intCurrentIdx;
                    singers.Insert((intCurrentIdx - 1), singr);
                    intCurrentIdx--;
                    break;
                case "down":
                    if (intCurrentIdx == singers.Count - 1) return -1;
                    singers.RemoveAt(intCurrentIdx);
                    singr.number = intCurrentIdx;
                    singers.Insert((intCurrentIdx + 1), singr);
                    intCurrentIdx++;
                    break;
                case "top":
                    if (intCurrentIdx == 0) return -1;
                    singers.RemoveAt(intCurrentIdx);
                    singers.Insert(0, singr);
                    intCurrentIdx = 0;
                    break;
                case "bottom":
                    if (intCurrentIdx == singers.Count - 1) return -1;
                    singers.RemoveAt(intCurrentIdx);
                    // After RemoveAt the list is one shorter, so inserting at Count appends the
                    // singer as the last entry.
                    singers.Insert(singers.Count, singr);
                    intCurrentIdx = singers.Count - 1;
                    break;
            }

            renumberSingers();
            return intCurrentIdx;
        }

        public void renumberSingers()
        {
            for (int idx = 0; idx < singers.Count; idx++)
            {
                singers[idx].number = idx + 1;
            }
        }

        /// <summary>
        /// strIdx is a 1-based position as text, so "2" becomes index 1, and text that is not a
        /// number makes Convert.ToInt16 throw. The singer's song is cleared and the singer rotates
        /// to the end. With A, B, C and "1", the order becomes B, C, A, numbered 1 to 3.
        /// </summary>
        public void processCurrentSinger(string strIdx)
        {
            int intIdx = Convert.ToInt16(strIdx) - 1;
            Singer singr = singers[intIdx];
            singr.filename = "None"; //where filename property is the song to singer
            singers.RemoveAt(intIdx);  //move current singer to the end of the list
            singers.Insert(singers.Count, singr);
            renumberSingers();
        }
    }
}
