/*
 * Models a cardholder as a HAL resource: identity, dates, credentials, access rules, workgroups,
 * visitor data, images and elevator settings sit in one object, and its Token drives the generated
 * links. Rel, Href and the per-cardholder edit and delete links are built from LinkTemplates on
 * demand, so changing Token changes them too. Dispose nulls the main reference fields.
 * Participants is a separate flat record of a participant's ids, card number and names, used for
 * booking participants and owners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.EvraVik.API.Model.Identity.Enums;
using Siemens.EvraVik.API.Model.Identity.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class Cardholder : Representation, IDisposable
    {
        public CardholderAttributes Attributes { get; set; }

        public IEnumerable<CardholderCredential> Credentials { get; set; }
        public string BaseCardNumber { get; set; }

        public IEnumerable<CardholderAccessRule> AccessRules { get; set; }

        public string EmployeeNumber { get; set; }

        public DateTime? EndDate { get; set; }

        public string FirstName { get; set; }

        public string GeneralInformation { get; set; }

        public string LastName { get; set; }

        public string EmployeeName { get; set; }

        public CardholderPersonal PersonalDetails { get; set; }

        /// <summary>
        /// DefaultValue here and on ApbWorkgroupId and Status is metadata only: it assigns nothing,
        /// and 0 matches the int and enum default these members already start with.
        /// </summary>
        [DefaultValue(0)]
        public int PrimaryWorkgroupId { get; set; }

        [DefaultValue(0)]
        public int ApbWorkgroupId { get; set; }

        public string PrimaryWorkgroupName { get; set; }

        public IEnumerable<WorkGroup> NonPartitionWorkGroups { get; set; }

        public string SmartCardProfileId { get; set; }

        public string SmartCardProfileName { get; set; }

        /// <summary>
        /// StartDate is non-nullable and starts at DateTime.MinValue, while EndDate is nullable;
        /// the WithoutTime string fields are stored separately and are not derived from these.
        /// </summary>
        public DateTime StartDate { get; set; }

        [DefaultValue(0)]
        public CardholderStatus Status { get; set; }

        public string Token { get; set; }

        public CardholderTrace TraceDetails { get; set; }

        public CardholderVehicle Vehicle1 { get; set; }

        public CardholderVehicle Vehicle2 { get; set; }

        /// <summary>
        /// for CSV/XML import to cardholder
        /// </summary>
        public string Potrait { get; set; }

        public IEnumerable<CardholderAccessRule> PrimaryWorkGroupAccessRule { get; set; }

        public IEnumerable<CardholderWorkGroupAccessRule> NonPartitionWorkgroupAccessRules { get; set; }

        public Visitor VisitorDetails { get; set; }

        public IEnumerable<CustomFields> CustomFields { get; set; }

        public IEnumerable<BiometricStatus> FingerPrints { get; set; }

        public string CardholderPortrait { get; set; }
        public bool IsImageChanged { get; set; }
        public bool IsSignatureChanged { get; set; }
        public string CardholderSignature { get; set; }

        public ElevatorRoleEnum ElevatorRole { get; set; }

        public int ElevatorLight { get; set; }

        public int ElevatorLanguage { get; set; }
        public string StartDateWithoutTime { get; set; }
        public string EndDateWithoutTime { get; set; }

        public DateTime? LastUpdatedDateTime { get; set; }

        public int Reference { get; set; }

        #region HAL Setup

        /// <summary>
        /// Rel and Href are getter-only and are recomputed on every read; Href fills the template's
        /// id from the current Token.
        /// </summary>
        public override string Rel
        {
            get
            {
                return LinkTemplates.Cardholder.GetCardholders.Rel;
            }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.Cardholder.GetCardholder.CreateLink(new { id = Token }).Href;
            }
        }

        /// <summary>
        /// Adds edit and delete links filled with this Token, then the visitor issue-card and
        /// return-card links, which take no id and so are the same for every cardholder.
        /// </summary>
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Cardholder.EditCardholder.CreateLink(new { id = Token }));
            Links.Add(LinkTemplates.Cardholder.DeleteCardholder.CreateLink(new { id = Token }));
            Links.Add(LinkTemplates.Cardholder.VisitorIssueCard.CreateLink());
            Links.Add(LinkTemplates.Cardholder.VisitorReturnCard.CreateLink());
        }

        #endregion

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, this nulls only the thirteen fields listed; Credentials,
        /// AccessRules, the dates, images, FingerPrints and other members keep their values.
        /// PersonalDetails is dropped, not disposed, and the object can still be set up again
        /// afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.Attributes = null;
            this.EmployeeNumber = null;
            this.FirstName = null;
            this.GeneralInformation = null;
            this.LastName = null;
            this.PersonalDetails = null;
            this.PrimaryWorkgroupName = null;
            this.SmartCardProfileName = null;
            this.Token = null;
            this.TraceDetails = null;
            this.Vehicle1 = null;
            this.Vehicle2 = null;
            this.Potrait = null;
        }
    }

    public class Participants
    {
        public int Id { get; set; }
        public int CardholderId { get; set; }
        public string CardNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
