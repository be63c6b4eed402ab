using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives

    #endregion


    /// <summary>
    /// Class that represents the rights to a cardholder Application Data
    /// </summary>
    public class CardholderRights
    {
        #region Public Members

        /// <summary>
        /// To control placement of message and label.Set null to control access.
        /// </summary>
        public string Definition { get; set; }//Access Control

        /// <summary>
        /// Cardholder's Primary Workgroup Name
        /// </summary>
        public string PrimaryWorkgroup { get; set; }

        /// <summary>
        /// Gets/Sets the Last Name label
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets/Sets the First Name label
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets/Sets the Employee Number label
        /// </summary>
        public string EmployeeNumber { get; set; }

        /// <summary>
        /// Gets/Sets the GID label
        /// </summary>
        public string GIDNumber { get; set; }

        /// <summary>
        /// Cardholder Status message
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Gets/Sets the Cardholder Image templates
        /// </summary>
        public string CardholderImage { get; set; }

        /// <summary>
        /// To control placement of message and label.Set null to control Definition.
        /// </summary>
        public string AccessControl { get; set; }//Definition

        /// <summary>
        /// To control placement of message and label.Set null to control cards.
        /// </summary>
        public string Credentials { get; set; }//Cards

        /// <summary>
        /// Gets/Sets the StartDate label
        /// </summary>
        public string StartDate { get; set; }

        /// <summary>
        /// Gets/Sets the EndDate label
        /// </summary>
        public string EndDate { get; set; }

        /// <summary>
        /// To mark cardholder as void or deleted
        /// </summary>
        public string VoidCardholder { get; set; }

        /// <summary>
        /// To mark Cardholder as a visitor.
        /// </summary>
        public string Visitor { get; set; }

        /// <summary>
        /// Gets/Sets the Self Authorize label
        /// </summary>
        public string SelfAuthorize { get; set; }

        /// <summary>
        /// Gets/Sets the Re-Entry Exclusion label
        /// </summary>
        public string ReentryExclusion { get; set; }

        /// <summary>
        /// Gets/Sets the accessibility label
        /// </summary>
        public string Accessibility { get; set; }

        /// <summary>
        /// Gets/Sets the isolation label
        /// </summary>
        public string Isolation { get; set; }

        /// <summary>
        /// Gets/Sets the  APB Exclusion label
        /// </summary>
        public string ApbExclusion { get; set; }

        /// <summary>
        /// Gets/Sets the Supervisor label
        /// </summary>
        public string Supervisor { get; set; }

        /// <summary>
        /// Gets/Sets the Visitor Privilege  label
        /// </summary>
        public VisitorRights VisitorPrivilege { get; set; }

        /// <summary>
        /// Gets/Sets the Advanced label
        /// </summary>
        public string Advanced { get; set; }

        /// <summary>
        /// Gets/Sets the General Data label
        /// </summary>
        public string GeneralData { get; set; }

        /// <summary>
        /// Gets/Sets the Biometric Status Collection label
        /// </summary>
        public string BiometricStatusCollection { get; set; }

        /// <summary>
        /// Gets/Sets the Choose Workgroup label
        /// </summary>
        public string ChooseWorkgroup { get; set; }

        /// <summary>
        /// Gets/Sets the Delete Finger Print label
        /// </summary>
        public string DeleteFingerPrint { get; set; }

        /// <summary>
        /// Button to select Smart Card Profile on Smart Card Profile Viewer Tab
        /// </summary>
        public string SmartCardProfileViewer { get; set; }

        /// <summary>
        /// Sets the smart card profile id.
        /// </summary>
        public string SmartCardProfileId { get; set; }

        /// <summary>
        /// Set to take in non-partition workgroup.
        /// </summary>
        public string NonPartitionWorkgroups { get; set; }

        /// <summary>
        /// Gets/Sets the Personal label
        /// </summary>
        public string Personal { get; set; }

        /// <summary>
        /// Gets/Sets the Title label
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets/Sets the BirthDate label
        /// </summary>
        public string BirthDate { get; set; }

        /// <summary>
        /// Gets/Sets the Address label
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Gets/Sets the Payroll Number label
        /// </summary>
        public string PayrollNumber { get; set; }

        /// <summary>
        /// Gets/Sets the Phone Number label
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets/Sets the Mobile Number label
        /// </summary>
        public string MobileNumber { get; set; }

        /// <summary>
        /// Gets/Sets the Pager Number label
        /// </summary>
        public string PagerNumber { get; set; }

        /// <summary>
        /// Gets/Sets the Email label
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets/Sets the Mobile Service Provider Id label
        /// </summary>
        public string MobileServiceProviderId { get; set; }

        /// <summary>
        /// Gets/Sets the Manager Email Address label
        /// </summary>
        public string ManagerEmailAddress { get; set; }

        /// <summary>
        /// Gets/Sets the Pager Service Provider Id label
        /// </summary>
        public string PagerServiceProviderId { get; set; }

        /// <summary>
        /// Gets/Sets the Use Email For Forwarding label
        /// </summary>
        public string UseEmail4Forwarding { get; set; }

        /// <summary>
        /// Username for Login Information
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password for Login Information
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Vehicle Information
        /// </summary>
        public string Vehicle { get; set; }

        /// <summary>
        /// Vehicle Registration Number
        /// </summary>
        public string VehicleRego1 { get; set; }

        /// <summary>
        /// Vehicle Model Number
        /// </summary>
        public string VehicleModel1 { get; set; }

        /// <summary>
        /// Vehicle Color
        /// </summary>
        public string VehicleColor1 { get; set; }

        /// <summary>
        /// Second Vehicle Registation Number
        /// </summary>
        public string VehicleRego2 { get; set; }

        /// <summary>
        /// Second Vehicle Model Number
        /// </summary>
        public string VehicleModel2 { get; set; }

        /// <summary>
        /// Second Vehicle Color
        /// </summary>
        public string VehicleColor2 { get; set; }

        /// <summary>
        /// To control placement of message and label.Set partition to define partition control
        /// </summary>
        public string Tracking { get; set; }

        /// <summary>
        /// Trace Card
        /// </summary>
        public string CardTrace { get; set; }

        /// <summary>
        /// Last Card Used Date/Time
        /// </summary>
        public string CardLastUsedDateTime { get; set; }

        /// <summary>
        /// Last Card Number Used
        /// </summary>
        public string CardLastUsedNumber { get; set; }

        /// <summary>
        /// Name of the Last device
        /// </summary>
        public string LastPointName { get; set; }

        /// <summary>
        /// The APB location of the last device
        /// </summary>
        public string LastApbLocation { get; set; }

        /// <summary>
        /// To control additional operator management.Applies only to visitors.
        /// </summary>
        public string Control { get; set; }//General Card Data

        /// <summary>
        /// Message to mark cardholder as Corporate Card
        /// </summary>
        public string CorporateCard { get; set; }

        /// <summary>
        /// Company code to identify the relevant company
        /// </summary>
        public string CompanyCode { get; set; }

        /// <summary>
        /// Cardholder's entry duration
        /// </summary>
        public string DurationEntry { get; set; }

        /// <summary>
        /// Cardholder's IT equipment withdrawl duration
        /// </summary>
        public string DurationEquipment { get; set; }

        /// <summary>
        /// Cardholder's Entrainment tools withdrawl duration
        /// </summary>
        public string DurationEntrainmentTools { get; set; }

        /// <summary>
        /// Apprentice's validity date
        /// </summary>
        public string ValidityApprentice { get; set; }

        /// <summary>
        /// Cardholder's validity period for Identification card
        /// </summary>
        public string ValidityPeriodIdCard { get; set; }

        /// <summary>
        /// Access to the arealocated during the hours from Monday to Saturday
        /// </summary>
        public string EntryMonSat { get; set; }

        /// <summary>
        /// Access to the arealocated during the hours including Sunday
        /// </summary>
        public string EntryInclSun { get; set; }

        /// <summary>
        /// Withdrawl of IT equipment
        /// </summary>
        public string ItEquipment { get; set; }

        /// <summary>
        /// Withdrawl of entrainment tools
        /// </summary>
        public string EntrainmentTools { get; set; }

        /// <summary>
        /// Apprentice's Card marking
        /// </summary>
        public string Apprentice { get; set; }

        /// <summary>
        /// Top Management's card markinig
        /// </summary>
        public string TopManagement { get; set; }

        /// <summary>
        /// Allows desks and offices to be opened with the credential
        /// </summary>
        public string Imaging { get; set; }

        /// <summary>
        /// Message for Add Cardholder to APB Zone button
        /// </summary>
        public string AddCardToAPB { get; set; }

        /// <summary>
        /// Message for Remove Cardholder From APB Zone Button
        /// </summary>
        public string RemoveCardFromAPB { get; set; }

        /// <summary>
        /// Message for Forgive Cardholder in APB Zone Button
        /// </summary>
        public string ForgiveCard { get; set; }

        /// <summary>
        /// Message to notify operator that APB won't apply to the cardholder without profile
        /// </summary>
        public string APBCardNoProfile { get; set; }

        /// <summary>
        /// Is set for cardholders who supervise service access
        /// </summary>
        public string HighLevelElevator { get; set; }

        /// <summary>
        /// Roles of caretaker for different buildings
        /// </summary>
        public string ElevatorRole { get; set; }

        /// <summary>
        /// The Language of the terminal display
        /// </summary>
        public string ElevatorLanguage { get; set; }

        /// <summary>
        /// Light mode
        /// </summary>
        public string ElevatorLight { get; set; }

        /// <summary>
        /// Message to view PIN selected in Pin exist
        /// </summary>
        public string SeePin { get; set; }

        /// <summary>
        /// Selected Check Box
        /// </summary>
        public string SaltoCancelKey { get; set; }

        #endregion
    }
}
