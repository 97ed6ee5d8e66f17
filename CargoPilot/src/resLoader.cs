using System;
using System.IO;
using System.Reflection;
using System.Drawing;

public class resLoader
{
    /// <summary>
    /// Our inner container, in which resources are being loaded.
    /// </summary>
    private Assembly asm;

    /// <summary>
    /// Constructor, that loads the assembly, passed as a containerFile
    /// parameter (it is the path to a valid .NET assembly). We are using
    /// system Assambly.LoadFrom method here.
    /// </summary>
    /// <param name="containerFile">File to load resources from</param>
    public resLoader(String containerFile)
    {
        // Checks the file first so that a missing file gives a plain message before any load
        // attempt is made.
        if (!File.Exists(containerFile))
            throw new Exception("Specified file does not exist");
        // LoadFrom keeps the assembly loaded in the application domain for the life of the
        // process.
        asm = Assembly.LoadFrom (containerFile);
    }
    /// <summary>
    /// Loads an image from the inner container. As a parameter,
    /// it excepts only image name (like logo.jpg). We are affraid
    /// of full name, that consists of namespaces, etc.
    /// </summary>
    /// <param name="imageFileName">just an image name (like logo.jpg)</param>
    /// <returns>Image object with the requested image file loaded</returns>
    public Image LoadImage(String imageFileName)
    {
        string fullName = GetResourceFullName(imageFileName);
        if (fullName == null)
            throw new Exception ("Can not find " + imageFileName + " resource in container file");

        // The full name comes from the assembly's own list, so the stream is expected to exist for
        // it.
        Stream s = asm.GetManifestResourceStream(fullName);
        // The stream is not disposed here. GDI+ images read lazily from their source stream, so it
        // has to stay open while the image is in use.
        return Image.FromStream(s);
    }

    /// <summary>
    /// This is an internal part of the preveious function.
    /// We are converting resource name (like logo.jpg) into the
    /// full resource name, that can be used with "GetManifestResourceStream"
    /// .NET framework function.
    /// </summary>
    /// <param name="resName"></param>
    /// <returns></returns>
    private String GetResourceFullName(String resName)
    {
        // Null means no match and makes LoadImage throw.
        string fullName = null;
        String[] names = asm.GetManifestResourceNames();
        foreach (String name in names)
        {
            // The whole name, or its last part after a namespace's dot, with the ordinal,
            // case-sensitive rule of EndsWith, so "logo.jpg" does not match "biglogo.jpg".
            if (name == resName || name.EndsWith("." + resName))
            {
                fullName = name;
                break;
            }
        }
        return fullName;
    }
}
