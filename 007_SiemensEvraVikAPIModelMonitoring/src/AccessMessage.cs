/*
 * Carries an access event: the Message fields plus card data, the cardholder's name and the token,
 * type, state and comms values of the object involved.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AccessMessage : Message
    {
        public string CardNumber { get; set; }
        public long CardTechnology { get; set; }
        public long FacilityCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ObjectToken { get; set; }
        public ObjectType ObjectType { get; set; }
        public ObjectState State { get; set; }
        public ObjectStateType StateType { get; set; }
        public PointDisabledState PointDisabledState { get; set; }
        public CommsStatus CommsStatus { get; set; }
    }
}
