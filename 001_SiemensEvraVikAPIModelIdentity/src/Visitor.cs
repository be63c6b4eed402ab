/*
 * Visit details of a visitor cardholder: the visited employee, card issue and return times, card
 * status, custom values and a delete-from-list flag.
 */
using Siemens.EvraVik.API.Model.Identity.Enums;
using System;
using System.ComponentModel;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class Visitor
    {
        public string VisitedEmployeeFirstName { get; set; }

        [DefaultValue(0)]
        public int VisitedEmployeeId { get; set; }

        public string VisitedEmployeeLastName { get; set; }

        public DateTime? VisitorCardIssueTime { get; set; }

        public DateTime? VisitorCardReturnTime { get; set; }

        /// <summary>
        /// DefaultValue(-1) assigns nothing, so VisitorCardStatus starts at 0.
        /// </summary>
        [DefaultValue(-1)]
        public int VisitorCardStatus { get; set; }

        public VisitorCustomValue VisitorCustomValues { get; set; }

        [DefaultValue(false)]
        public bool IsDeleteCardFromList { get; set; }
    }
}
