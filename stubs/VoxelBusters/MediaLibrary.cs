// Stand-in for the native gallery plug-in: a "screenshot" is a text file of the names of the objects
// active at the end of the frame, when the frame is drawn, saved under persistentDataPath/gallery.
using System.IO;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static MediaLibrary MediaLibrary { get; } = new MediaLibrary();
    }

    public class MediaLibrary
    {
        public delegate void SaveImageToGalleryCompletion(bool _saved);

        public void SaveScreenshotToGallery(SaveImageToGalleryCompletion onCompletion)
        {
            Engine.endOfFrame.Add(() =>
            {
                string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "gallery")).FullName;
                string file = Path.Combine(folder, "screenshot" + (Directory.GetFiles(folder).Length + 1) + ".txt");
                File.WriteAllLines(file, Engine.Active().Select(g => g.name));
                onCompletion(true);
            });
        }
    }
}
