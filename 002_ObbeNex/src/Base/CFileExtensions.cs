/*
 * Names the file extensions the app uses. They are written without a leading dot and in mixed
 * case.
 */
namespace ObbeNex.Base;

public static class CFileExtensions
{
    public const string FileExtension_PDF = "PDF";
    public const string FileExtension_MFForm = "MFForm";
    public const string FileExtension_OblaBex = "OblaBex";
    public const string FileExtension_AlmeNo = "AlmeNo";
}
