/*
 * Result codes used by the tools. No values are given, so members are numbered from 0 in order:
 * NoError is 0 and equals default(ErrorCode), and inserting a member renumbers every later one.
 */
namespace MSATools;

public enum ErrorCode
{
    NoError,
    InvalidCommandLineArgument,
    CsvFilePathNullEmpty,
    CsvFilePathPathNotFound,
    XmlFilePathNullEmpty,
    XmlPathNotFound,
    LogFilePathNullOrEmpty,
    LangCodeNullOrEmpty,
    LangCodeMSANullOrEmpty,
    InvalidImportMode,
    FailedToImport,
    Exception,
    BuildingCalendarList,
    CalendarEventsPathNullEmpty,
    CalendarEventsPathNotFound,
    ModeSwitchNotSpecified,
    ModeSwitchInvalid,
    AddEventsMWB,
    AddEventsSRR,
    SignOut,
    ReadMWBData,
    ReadSRRData,
    DeleteCalendarEvents,
    GMailNotInitialised,
    GMailUnableToRevokeAccess,
    GMailUnableToConnect,
    GMailInvalidSendMode,
    GMailInvalidAttachmentPath,
}
