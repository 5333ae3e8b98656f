using System;
using System.Collections.Generic;

namespace Validator
{
    public class GroupComparer : IComparer<ISubject>
    {
        /// <summary>
        /// Order of GroupName under the current culture; a null x.GroupName throws.
        /// </summary>
        public int Compare(ISubject x, ISubject y)
        {
            return x.GroupName.CompareTo(y.GroupName);
        }
    }
}
