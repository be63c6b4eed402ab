/*
 * Wraps a single integer Index, which starts at 0 unless set.
 */
using System;
namespace Siemens.EvraVik.API.Model.Identity
{
    public class IndexById
    {
        public int Index { get; set; }
    }
}
