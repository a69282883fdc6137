/*
 * A playback page for one sound file. OnAppearing awaits StartPlay and stores its result before
 * the base appearing logic runs. AddStartViews then shows a Stopp button on success, or the error
 * text and a Schließen button on failure. Both buttons call OnStopp, which stops playback and
 * closes the page; OnStopp is also passed to StartPlay.
 */
using System;
using Microsoft.Maui.Controls;
using PlattformSpecific;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Controls;
using ObbeNex.SoundRecording;


namespace ObbeNex.Pages
{
    public class PageSoundPlayback : PageWithStartButtons
    {
        CSuccessResult m_StartPlaybackResult;
        string m_Filename;

        public PageSoundPlayback(string _Filename)
        {
            m_Filename = _Filename;
        }

        public override string GetPageSubTitle()
        {
            return CFileHelper.GetFilename(m_Filename);
        }

        protected override void AddStartViews()
        {
            if (CSuccessResult.Success(m_StartPlaybackResult))
            {
                AddStartButton("Stopp", OnStopp);
            }
            else
            {
                AddStartTextNormal(CSuccessResult.GetFehlermeldung(m_StartPlaybackResult));
                AddStartButton("Schließen", OnStopp);
            }
        }

        async void OnStopp()
        {
            await CSoundRecording.StoppPlay();
            await OnPageSchliessen();
        }

        protected override async void OnAppearing()
        {
            m_StartPlaybackResult = await CSoundRecording.StartPlay(m_Filename, OnStopp);
            base.OnAppearing();
        }
    }
}
