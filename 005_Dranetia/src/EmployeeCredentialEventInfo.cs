/*
 * Carries an employee id and a numeric type for a credential event.
 */
using System;

public class EmployeeCredentialEventInfo
{
    public long EmployeeId { get; set; }

    public long Type { get; set; }
}
