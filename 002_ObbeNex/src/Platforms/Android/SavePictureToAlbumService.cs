/*
 * Saves image bytes into the device's shared pictures through the Android MediaStore, in a
 * Pictures subfolder named after the program. It returns false when inserting or writing fails and
 * true otherwise.
 */
using System;
using System.IO;

using Android.OS;
using Android.App;
using Android.Provider;
using Android.Content;
using Android.Net;
using Java.Sql;
using ObbeNex.App;
using PlattformSpecific.Android;
using ObbeNex.Base;
using static Java.Util.Jar.Attributes;

namespace ObbeNex.Platforms.Android
{
    public static class SavePictureToAlbumService
    {
        public static bool SavePicture(byte[] arr, string imageName)
        {
            ContentValues values = new ContentValues();
            values.Put(MediaStore.IMediaColumns.DisplayName, imageName);
            // The MIME type is built from the name's extension, so the file name decides the
            // declared image type.
            values.Put(MediaStore.IMediaColumns.MimeType, "image/" + CFileHelper.GetExtension(imageName));
            values.Put(MediaStore.IMediaColumns.RelativePath, global::Android.OS.Environment.DirectoryPictures + "/" + CProgrammInformation.GetPrgName());
            try
            {
                global::Android.App.Activity Activity = CGlobalContextVerwaltung_Android.GetLastActivity();
                // Uses the last known activity's content resolver; Insert creates the media entry
                // and returns the URI that the bytes are written to.
                global::Android.Net.Uri file = Activity.ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);
                Stream fos = Activity.ContentResolver.OpenOutputStream(file);
                fos.Write(arr, 0, arr.Length);
                fos.Flush();
                fos.Close();
            }
            catch (Exception ex)
            {
                // Any exception is written to the console and reported to the caller as false.
                Console.Write(ex.ToString());
                return false;
            }
            values.Put(MediaStore.IMediaColumns.IsPending, 1);
            return true;
        }
    }
}
