/*
 * Loads and saves projects and sets of characteristics at given file paths, saves a bitmap as a
 * screenshot, and reports whether expert mode is on.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using DIAR_2.Models;

namespace DIAR_2.Services
{
    public interface IFileWorker
    {
        Project LoadProject(string fileName);
        void SaveProject(Project project, string fileName);

        IEnumerable<Characteristic> LoadCharacteristics(string fileName);
        void SaveCharacteristics(IEnumerable<Characteristic> characteristics, string fileName);

        void SaveScreenshot(BitmapSource source, string fileName);

        bool GetExpertMode();
    }
}
