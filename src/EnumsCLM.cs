/*
 * Flag enums for send and import modes; each member is one bit, so members combine with OR.
 */
using System;

namespace MSATools;

[Flags]
public enum EnumSendMode
{
    None = 0,
    Test = 1,
    Simple = 2,
    Normal = 4
}

[Flags]
public enum EnumImportMode
{
    None = 0,
    CLM = 1 << 0,
    Generic = 1 << 1,
    Students = 1 << 2
}
