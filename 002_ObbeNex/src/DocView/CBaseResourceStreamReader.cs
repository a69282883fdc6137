/*
 * Loads an embedded assembly resource whose name a subclass supplies, either by copying it into a
 * temp folder under AppData or by handing its stream to the subclass's Read on a worker thread.
 * CopyToTmp returns the written file's full path, or null on any failure. LadeDaten calls
 * GetResourceName, opens the stream and then calls Read, and turns a missing resource or any
 * exception into an error CSuccessResult.
 */
namespace ObbeNex.DocView
{
    public abstract class CBaseResourceStreamReader
    {
        //===============================================================================================

        public async Task<string> CopyToTmp()
        {
            try
            {
                // The file goes into the EmbeddedResourceTmp subfolder under the resource's own
                // name, and any earlier copy is deleted first, so the result always holds only the
                // current resource bytes.
                var di = AcrIOReplacement.MFFSFileSystem.Current.AppData.CreateSubdirectory("EmbeddedResourceTmp");

                var Name = GetResourceName();
                AcrIOReplacement.MFFSFile File = di.CreateFile(Name);
                File.DeleteIfExists();

                using Stream InStream = OpenStreamForRead(Name);
                using Stream OutStream = File.OpenWrite();
                await InStream.CopyToAsync(OutStream);
                return File.FullName;
            }
            catch (Exception ex)
            {
            }
            // Reached only through the catch block, so any exception while creating, deleting or
            // copying ends in a null path.
            return null;
        }

        //===============================================================================================
        public abstract string GetResourceName();

        //===============================================================================================
        public Stream OpenStreamForRead(string _Filename)
        {
            // The lookup uses the assembly of the concrete subclass (GetType()), so the resource
            // must be embedded in the same assembly as the derived reader, not this base class.
            var ass = System.Reflection.IntrospectionExtensions.GetTypeInfo(GetType()).Assembly;
            var allresources = ass.GetManifestResourceNames();
            // GetManifestResourceStream returns null for an unknown name; LadeDaten checks for
            // that case.
            return ass.GetManifestResourceStream(_Filename);
        }



        //===============================================================================
        public async Task<Base.CSuccessResult> LadeDaten()
        {
            Base.CSuccessResult Result = null;
            try
            {
                // Opening and reading run on the thread pool; Result is written from inside the
                // lambda and read after the await.
                await Task.Run(() =>
                {
                    string ResourceName = GetResourceName();
                    using Stream stream = OpenStreamForRead(ResourceName);
                    if (stream != null)
                    {
                        Result = Read(stream);
                    }
                    else
                    {
                        // No resource by that name: the error result carries the resource name,
                        // and Read is not called.
                        Result = Base.CSuccessResult.Fehler("Öffnen fehlgeschlagen: " + ResourceName);
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions thrown by Read inside Task.Run surface through the await and end up
                // here.
                Result = Base.CSuccessResult.Fehler("Öffnen fehlgeschlagen:\n" + ex.Message);
            }
            return Result;
        }

        //===============================================================================================
        protected abstract Base.CSuccessResult Read(Stream stream);



    }
}
