/*
 * Supplies file paths for opening and saving projects, saving and loading characteristics, and
 * saving screenshots.
 */
namespace DIAR_2.Services
{
    public interface IFilePathSelector
    {
        string ToOpenProject();
        string ToSaveProject();
        string ToSaveCharacteristics();
        string ToLoadCharacteristics();
        string ToSaveScreenshot();
    }
}
