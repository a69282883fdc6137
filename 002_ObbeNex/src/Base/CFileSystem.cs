/*
 * Finds and creates subdirectories, matching names without regard to case. CreateSubdirectory
 * first tries to create the directory. If that throws, it looks for an existing directory with the
 * same name ignoring case, and only if none is found does it try again, this time letting the
 * exception reach the caller. GetSubdirectory walks a '/' or '\\' separated path one level at a
 * time and returns null as soon as a level is missing.
 */
using ObbeNex.AcrIOReplacement;

namespace ObbeNex.Base;

public static class CFileSystem
{
    static public MFFSDirectory CreateSubdirectory(MFFSDirectory ParentDir, String Name)
    {
        try
        {
            return ParentDir.CreateSubdirectory(Name);
        }
        catch (Exception)
        {
        }

        // This runs only after the first attempt to create failed. An existing directory whose
        // name differs only in case is reused instead of throwing.
        var ret = GetSubdirectory_H(ParentDir, Name);
        if (ret != null)
            return ret;

        return ParentDir.CreateSubdirectory(Name);
    }

    static MFFSDirectory GetSubdirectory_H(MFFSDirectory ParentDir, String Name)
    {
        

        // Errors while listing the directory are swallowed and treated the same as not found.
        try
        {
            foreach (var Dir in ParentDir.GetDirectories(null))
            {
                if (CCompare.CompareNoCase(Dir.Name, Name) == 0)
                    return Dir;
            }
        }
        catch (Exception)
        {

        }

        return null;
    }

    static public MFFSDirectory GetSubdirectory(MFFSDirectory ParentDir, String Name)
    {
        
        // Each part of the path must exist at its level, so for "a/b" the directory b is looked up
        // inside a.
        string[] Dirs = Name.Split(new char[] { '/', '\\' });

        if (Dirs.Length == 0)
            return null;

        for (int i = 0; i < Dirs.Length; i++)
        {
            var d = GetSubdirectory_H(ParentDir, Dirs[i]);
            if (d == null)
                return null;

            ParentDir = d;
        }

        return ParentDir;

    }
}
