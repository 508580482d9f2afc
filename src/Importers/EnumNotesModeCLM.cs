/*
 * Flag enum; each member is one bit, so members combine.
 */
using System;

namespace MSATools.Importers;

[Flags]
public enum EnumNotesModeCLM
{
    None = 0,
    EmailAddress = 1 << 0,
    PhoneNumber = 1 << 1,
    Remarks = 1 << 2
}
