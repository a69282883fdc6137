/*
 * Builds a plain-text email from its public fields and hands it to the platform's compose screen.
 * The private Sende returns null when composing started and an error text otherwise. The public
 * overload switches the page's iOS keyboard behaviour to NoScroll while composing and restores it
 * afterwards. It then shows any error text in an alert and returns true only when no text came
 * back.
 */
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using PlattformSpecific;

namespace ObbeNex.Base;

public class CEmail
{
    public String m_Subject = "";
    public String m_Body = "";
    public String m_Recipient = "";
    public string m_CC = "";
    public string m_BCC = "";
    public string m_Attachment = null;

    /// <summary>
    /// The text is German user-facing text, and on iOS a second line is added to it.
    /// </summary>
    static String GetNotSupportedText()
    {
        String s = "Das Feature wird nicht vom Gerät unterstützt.";
        if (DeviceInfo.Platform == DevicePlatform.iOS)
            s += "\nz.Zt. funktioniert nur das Senden per Apple-Mail.";
        return s;
    }

    async Task<String> Sende()
    {
        try
        {
            // When the device cannot compose mail, the not-supported text comes back without
            // trying to send anything.
            if (!Email.Default.IsComposeSupported)
                return GetNotSupportedText();

            EmailMessage message = new EmailMessage
            {
                Subject = m_Subject,
                Body = m_Body,
                BodyFormat = EmailBodyFormat.PlainText,
                To = { m_Recipient },
                Cc = { m_CC },
                Bcc = { m_BCC },
            };

            // An attachment is added only for a non-empty path, and it is always sent with the
            // generic octet-stream MIME type.
            if (!String.IsNullOrEmpty(m_Attachment))
            {
                EmailAttachment Att = new EmailAttachment(m_Attachment, "application/octet-stream");
                message.Attachments.Add(Att);
            }

            

            await Email.Default.ComposeAsync(message);
        }
        catch (Exception ex)
        {
            // A FeatureNotSupportedException gets the same friendly text as the IsComposeSupported
            // check, and any other exception shows its own message.
            if (ex is FeatureNotSupportedException)
                return GetNotSupportedText();

            return ex.Message;
        }

        return null;


    }

    public async Task<bool> Sende(ObbeNex.Pages.PageBaseWithProgress Parent)
    {
        KeyboardResizingAwareContentPage.T_IOS_ON_KEYBOARD_SHOW OldMode = Parent.m_IOS_ON_KEYBOARD_SHOW;

        // The previous mode is saved first, so it can be put back once composing ends.
        Parent.m_IOS_ON_KEYBOARD_SHOW = KeyboardResizingAwareContentPage.T_IOS_ON_KEYBOARD_SHOW.NoScroll;

        String s = await Sende();

        // The private Sende catches every exception, so the old keyboard mode is always restored
        // here.
        Parent.m_IOS_ON_KEYBOARD_SHOW = OldMode;

        if (s == null)
            return true;

        await Parent.DisplayAlert("Information",s,"OK");
        return false;
    }

}
