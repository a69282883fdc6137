/*
 * Zoomable preview image for a photo tab that loads its picture either from a file name or from
 * base64 text, both exposed as bindable properties. GetImage prefers the file name and falls back
 * to the base64 content only when no name is set. A tap runs DoActionNow, which plays a press
 * effect and then executes the bound Command with its parameter, if a Command is set. The header
 * label is fetched through the parent tab item's own parent.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui.Controls.Shapes;
using System;
using System.IO;
using System.Windows.Input;
using Command = Microsoft.Maui.Controls.Command;
using Image = Microsoft.Maui.Controls.Image;

namespace PelbeRen.InterneMail.Base
{
    public class PreviewInterneMailFotoImage : ImageWithZoom
    {
        private Pages.CTabHeaderCtrlItem_iMailFotos m_Parent;

        public PreviewInterneMailFotoImage(Pages.CTabHeaderCtrlItem_iMailFotos _Parent) : base(null)
        {
            m_Parent = _Parent;
            // The base receives null and the helper is attached here, because it is built around
            // this instance, which a base-constructor argument cannot reference.
            SetParent(new PageShowImagesHelper(this));
            HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
            VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
            // TransitionCommand creates a new Command on each read; here it is read once, when the
            // recognizer is created.
            GestureRecognizers.Add(new Microsoft.Maui.Controls.TapGestureRecognizer { Command = TransitionCommand });
        }


        public CLabel GetUeberschriftLabel()
        {
            return m_Parent.m_Parent.GetUeberschriftLabel();
        }

        public static readonly Microsoft.Maui.Controls.BindableProperty ImageFilenameProperty = Microsoft.Maui.Controls.BindableProperty.Create(
            nameof(ImageFilename),
            typeof(string),
            typeof(PreviewInterneMailFotoImage), null);

        public string ImageFilename
        {
            get { return (string)GetValue(ImageFilenameProperty); }
            set { SetValue(ImageFilenameProperty, value); }
        }

        public static readonly Microsoft.Maui.Controls.BindableProperty ImageBase64ContentProperty = Microsoft.Maui.Controls.BindableProperty.Create(
            nameof(ImageBase64Content),
                typeof(string), typeof(PreviewInterneMailFotoImage), null);
        public string ImageBase64Content
        {
            get { return (string)GetValue(ImageBase64ContentProperty); }
            set { SetValue(ImageBase64ContentProperty, value); }
        }

        /// <summary>
        /// A set file name wins even when base64 content is also set. Invalid base64 is caught and
        /// yields null, as does having neither source. The returned stream is opened here and left
        /// to the caller to close.
        /// </summary>
        public Stream GetImage()
        {
            string Filename = ImageFilename;
            if (!string.IsNullOrEmpty(Filename))
                return MFFSFileSystem.GetFile(Filename).OpenRead();
            string base64String = ImageBase64Content;
            if (!string.IsNullOrEmpty(base64String))
            {
                try
                {
                    return new MemoryStream(Convert.FromBase64String(base64String));
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        public static readonly Microsoft.Maui.Controls.BindableProperty CommandProperty =
               Microsoft.Maui.Controls.BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Microsoft.Maui.Controls.ImageButton));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly Microsoft.Maui.Controls.BindableProperty CommandParameterProperty =
               Microsoft.Maui.Controls.BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Microsoft.Maui.Controls.ImageButton));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }


        /// <summary>
        /// The press effect is awaited before the command runs, and nothing happens when no Command
        /// is bound.
        /// </summary>
        public async void DoActionNow()
        {
            if (Command != null)
            {
                await CCommon.ShowPress(this);
                Command.Execute(CommandParameter);
            }
        }


        ICommand TransitionCommand => new Command(() => DoActionNow());
    }
}
