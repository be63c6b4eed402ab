/*
 * Wraps a record sequence with total and display counts; the constructor stores count into both as
 * given, so 10 records passed with count 250 report 250 twice.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class ModelBase<T>
    {
        public IEnumerable<T> Records { get; set; }

        [DefaultValue(null)]
        public int TotalRecords { get; set; }

        [DefaultValue(null)]
        public int TotalDisplayRecords { get; set; }

        public ModelBase(IEnumerable<T> type, int count)
        {
            this.Records = type;
            this.TotalDisplayRecords = count;
            this.TotalRecords = count;
        }
    }
}
