using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives

    #endregion
    /// <summary>
    /// Class that represents the rights to a cardholder Application Data
    /// </summary>
    public class VisitorRights
    {
        #region Public Members

        /// <summary>
        ///  To control listed company.
        /// </summary>
    public string ListedCompany { get; set; }

        /// <summary>
        /// To control restricted visitors.
        /// </summary>
    public string RestrictedVisitor { get; set; }

        /// <summary>
        /// Gets/Sets the Profiles label
        /// </summary>
    public string Profiles { get; set; }

        /// <summary>
        /// Gets/Sets the Card Issue Time label.
        /// </summary>
    public string CardIssueTime { get; set; }

        /// <summary>
        /// Gets/Sets the Card Return Time label.
        /// </summary>
    public string CardReturnTime { get; set; }

        /// <summary>
        /// Gets/Sets the Issue and Save button label.
        /// </summary>
    public string IssueAndSave { get; set; }

        /// <summary>
        /// Gets/Sets the Return and Save button label.
        /// </summary>
    public string ReturnAndSave { get; set; }

        /// <summary>
        /// Gets/Sets the Card Status message.
        /// </summary>
    public string CardStatus { get; set; }

        /// <summary>
        /// Gets or sets the delete card.
        /// </summary>
        /// <value>The delete card.</value>
    public string DeleteCard { get; set; }

        /// <summary>
        /// This property is used to set the first name of the visited employee.
        /// </summary>
    public string VisitedEmployeeFirstName { get; set; }

        /// <summary>
        /// This property is used to set the last name of the visited employee.
        /// </summary>
    public string VisitedEmployeeLastName { get; set; }

        /// <summary>
        /// Heading for selecting cardholders.
        /// </summary>
    public string SelectCardholder { get; set; }

         /// <summary>
        /// Label for selecting cardholders.
        /// </summary>
    public string RemoveCardholder { get; set; }

        /// <summary>
        /// This property is used to set the display name for visitor management tab.
        /// </summary>
    public string VisitorManagement { get; set; }

        /// <summary>
        /// This property is used to set the display name for the visitor details tab.
        /// </summary>
    public string VisitorDetails { get; set; }

        /// <summary>
        /// This property is used to set the display name for reason.
        /// </summary>
    public string Reason { get; set; }

        /// <summary>
        /// This property is used to set the display name for vehicle license.
        /// </summary>
    public string License { get; set; }

        /// <summary>
        /// This property is used to set the display name for visited employee email.
        /// </summary>
    public string Email { get; set; }
        #endregion
    }
}
