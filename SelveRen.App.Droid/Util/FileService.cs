/*
 * Gives the Android app a place to read and write files and to add images to the device gallery.
 * Text files go in the app's personal folder. GetLocalFilePath and SaveContent build the same path
 * from the same file name, so a file written by one can be found by the other. Images go in
 * through the content resolver of the current activity, so an activity must be active when
 * SaveImageToGallery is called.
 */
using SelveRen.App.Abstractions.Util;
using System;
using System.IO;
using System.Threading.Tasks;
using Android.OS;
using Android.Graphics;
using static Android.Graphics.Bitmap;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Provider;
using Java.Lang;
using Plugin.CurrentActivity;
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace SelveRen.App.Droid.Util
{
    public class FileService : IFileService
    {
        public string GetLocalFilePath(string filename)
        {
            var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            return System.IO.Path.Combine(path, filename);
        }

        public string GetImagesDirectory()
        {
            // Only the path is built and returned: external storage root, then DCIM, then Camera;
            // nothing here checks that the folder exists or creates it.
            return System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, Android.OS.Environment.DirectoryDcim, "Camera");
        }

        public async Task SaveImageToGallery(string imageTitle, string description, byte[] source)
        {
            // A null array returns a finished task with no media row inserted. The method never
            // awaits, so all of its work runs before the caller gets the task back.
            if (source == null) return;

            ContentResolver cr = CrossCurrentActivity.Current.Activity.ContentResolver;
            ContentValues cv = new ContentValues();
            cv.Put(MediaStore.MediaColumns.Title, imageTitle);
            cv.Put(MediaStore.MediaColumns.DisplayName, imageTitle);
            cv.Put(MediaStore.Images.ImageColumns.Description, description);
            // The bytes are labelled PNG as given; nothing here checks or converts their format.
            cv.Put(MediaStore.Images.ImageColumns.MimeType, "image/png");
            // One timestamp fills both date columns so the added and taken times match: the added
            // date in seconds since the epoch, the taken date in milliseconds.
            long current = JavaSystem.CurrentTimeMillis();
            cv.Put(MediaStore.Images.ImageColumns.DateAdded, current / 1000);
            cv.Put(MediaStore.Images.ImageColumns.DateTaken, current);

            // Insert creates the gallery entry first and returns its content URI; the image bytes
            // are then streamed to that URI.
            var imageUri = cr.Insert(MediaStore.Images.Media.ExternalContentUri, cv);
            using (var outputStream = cr.OpenOutputStream(imageUri))
            {
                // The whole array is written in one call, and the using block closes the stream
                // when the write ends.
                outputStream.Write(source, 0, source.Length);
            }
        }

        public void SaveContent(string filename, string content)
        {
            var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var outFilePath = System.IO.Path.Combine(path, filename);

            // WriteAllText replaces any existing file of that name.
            System.IO.File.WriteAllText(outFilePath, content);
        }
    }
}
