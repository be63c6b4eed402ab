/// <summary>
/// Bundles a field-change event, a credential event and a numeric subscribed type.
/// </summary>
public class HrEvent
{
    public EmployeeFieldsEventInfo EmployeeFieldsEventInfo { get; set; }

    public EmployeeCredentialEventInfo EmployeeCredentialEventInfo { get; set; }

    public long SubscribedType { get; set; }
}
