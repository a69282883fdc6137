using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

#if WINDOWS
using Microsoft.UI.Xaml.Input;
#endif

using static ObbeNex.Base.CCommon;

using ObbeNex.Base;
using System.Xml.Linq;

namespace ObbeNex.Gestures
{
    public class CRotateHelperBase
    {
        public SKPoint Drehzentrum;

        public CRotateHelperBase(List<SKPoint> SelectedVertices, List<SKPoint> SelectedTextObjects)
        {
            Drehzentrum.X = Drehzentrum.Y = 0;

            if (SelectedVertices.Count + SelectedTextObjects.Count == 0)
            {
                return;
            }

            // Hier die Suche nach Min-Max
            float min_X_d = 1E20F;
            float max_X_d = -1E20F;
            float min_Y_d = 1E20F;
            float max_Y_d = -1E20F;

            UpdateMinMax(SelectedVertices, ref min_X_d, ref max_X_d, ref min_Y_d, ref max_Y_d);
            if (SelectedVertices.Count == 0)
            {
                UpdateMinMax(SelectedTextObjects, ref min_X_d, ref max_X_d, ref min_Y_d, ref max_Y_d);
            }

            Drehzentrum.X = (min_X_d + max_X_d) / 2;
            Drehzentrum.Y = (min_Y_d + max_Y_d) / 2;
        }


        static void UpdateMinMax(List<SKPoint> ptArray, ref float xMin, ref float xMax, ref float yMin, ref float yMax)
        {
            foreach (SKPoint pt in ptArray)
            {
                xMin = Math.Min(xMin, pt.X);
                xMax = Math.Max(xMax, pt.X);
                yMin = Math.Min(yMin, pt.Y);
                yMax = Math.Max(yMax, pt.Y);
            }
        }

        public void DreheSelected(System.Collections.Generic.List<SKPoint> SelectedPoints,
                                    List<SKPoint> OriginalPoints,
                                    double Winkel)
        {
            for (int i = 0; i < SelectedPoints.Count; i++)
            {
                SKPoint pt = SelectedPoints[i];
                SKPoint ptOrg = OriginalPoints[i];

                pt.X = ptOrg.X;
                pt.Y = ptOrg.Y;

                float x = (float)pt.X;
                float y = (float)pt.Y;


                DreheKoordinaten_Gradian(Drehzentrum, ref x, ref y, Winkel);

                pt.X = (float)x;
                pt.Y = (float)y;

                SelectedPoints[i] = pt;

            }
        }


        public static void DreheKoordinaten_Gradian(SKPoint Drehzentrum,
                                                    ref float x,
                                                    ref float y,
                                                    double Winkel)
        {
            const double DEG = Math.PI / 180.0;
            double w = Winkel * DEG;

            DreheKoordinaten_Radian(Drehzentrum, ref x, ref y, w);
        }

        // x, y werden gedreht
        public static void DreheKoordinaten_Gradian(SKPoint Drehzentrum,
                                                    ref double x,
                                                    ref double y,
                                                    double Winkel)
        {
            const double DEG = Math.PI / 180.0;
            double w = Winkel * DEG;

            float x_f = (float)x;
            float y_f = (float)y;

            DreheKoordinaten_Radian(Drehzentrum, ref x_f, ref y_f, w);

            x = x_f;
            y = y_f;
        }


        public static void DreheKoordinaten_Radian(SKPoint Drehzentrum,
                                                   ref float x,
                                                   ref float y,
                                                   double w)
        {
            double x0 = Drehzentrum.X;
            double y0 = Drehzentrum.Y;


            SKPoint A = new SKPoint((float)x, (float)y);

            if (GetLaenge(Drehzentrum, A) < 0.001)
            {
                return;
            }


            double Tx = (x * Math.Cos(w) - y * Math.Sin(w) -
                x0 * Math.Cos(w) + y0 * Math.Sin(w) + x0);

            double Ty = (x * Math.Sin(w) + y * Math.Cos(w) -
                x0 * Math.Sin(w) - y0 * Math.Cos(w) + y0);


            x = (float)Tx;
            y = (float)Ty;
        }


        public static double GetLaenge(SKPoint A, SKPoint B)
        {
            return Math.Sqrt(Math.Pow(A.X - B.X, 2) + Math.Pow(A.Y - B.Y, 2));
        }

        // Ermittelt die Fläche eines Dreiecks. Nach Heron!
        public static double GetDreieckFlaeche(SKPoint A, SKPoint B, SKPoint C)
        {
            double res;

            double a = GetLaenge(A, B);
            double b = GetLaenge(B, C);
            double c = GetLaenge(C, A);

            double s = (a + b + c) / 2;
            s = s * (s - a) * (s - b) * (s - c);

            if (s < 0)
            {
                res = 0;
            }
            else
            {
                res = Math.Sqrt(s);
            }

            if (((B.X - A.X) * (C.Y - A.Y) - (B.Y - A.Y) * (C.X - A.X)) / 2 < 0)
            {
                res = -res;
            }

            return res;
        }

        // Ermittelt den Winkel in Grad am Punkt z im Dreieck z, v1, v2
        public static double GetWinkelGradian(SKPoint z, SKPoint v1, SKPoint v2)
        {
            double a = GetLaenge(z, v1);
            double b = GetLaenge(v1, v2);
            double c = GetLaenge(v2, z);


            if (a * c <= 0.001)
            {
                return 0.0;
            }


            double wi = (a * a + c * c - b * b) / (2 * a * c);
            double EPS = 0.0001;

            if (wi < -1 - EPS || wi > 1 + EPS)
            {
                return 0.0;
            }

            if (wi < -1)
            {
                wi = -1;
            }
            if (wi > +1)
            {
                wi = +1;
            }


            double res = 180 * Math.Acos(wi) / Math.PI;

            if (GetDreieckFlaeche(z, v1, v2) < 0)
            {
                res = -res;
            }

            return res;
        }

    }

    public class CSkiaTouchInformation
    {
        internal long m_ID = 0;

        public SKPoint m_StartLocation;
        public SKPoint m_CurrentLocation;

        public float m_DX => m_CurrentLocation.X - m_StartLocation.X;
        public float m_DY => m_CurrentLocation.Y - m_StartLocation.Y;
        public float m_Dist => (float)Math.Sqrt(m_DX * m_DX + m_DY * m_DY);

        internal bool m_bFingerDown = true;


        internal CSkiaTouchInformation(long _ID, SKPoint _StartLocation)
        {
            m_ID = _ID;
            m_StartLocation.X = m_CurrentLocation.X = _StartLocation.X;
            m_StartLocation.Y = m_CurrentLocation.Y = _StartLocation.Y;
        }

        internal void CalcPinchPan(CSkiaTouchInformation Second, out float dx, out float dy, out float zoom)
        {
            dx = m_DX;
            dy = m_DY;

            float dxStart = Second.m_StartLocation.X - m_StartLocation.X;
            float dyStart = Second.m_StartLocation.Y - m_StartLocation.Y;

            float StartLen = (float)Math.Sqrt(dxStart * dxStart + dyStart * dyStart);


            float dxCur = Second.m_CurrentLocation.X - m_CurrentLocation.X;
            float dyCur = Second.m_CurrentLocation.Y - m_CurrentLocation.Y;


            float CurLen = (float)Math.Sqrt(dxCur * dxCur + dyCur * dyCur);


            if (CurLen > 0.001 && StartLen > 0.001)
            {
                zoom = CurLen / StartLen;

            }
            else
            {
                zoom = 1;
            }
        }

        internal double CalcRotate(CSkiaTouchInformation Second)
        {
            return CRotateHelperBase.GetWinkelGradian(m_StartLocation, Second.m_StartLocation, Second.m_CurrentLocation);
        }


        // Berechnet den Min-Winkel so das 2 Punkte mitten zwischen den Fingern einem Drehwinkel von laenge entsprechen
        internal double GetMinForRotate(CSkiaTouchInformation Second, double Length)
        {
            double D = CRotateHelperBase.GetLaenge(m_StartLocation, Second.m_StartLocation);
            double rad = Math.Atan2(Length, D);

            return 180 * rad / Math.PI;
        }

    }

    public class SKCanvasViewWithTouch : SKCanvasView
    {
        protected T_SkiaTouchMode m_TouchMode = T_SkiaTouchMode.None;
        protected bool m_bInTouch => m_TouchInformation.Count > 0;
        protected Dictionary<long, CSkiaTouchInformation> m_TouchInformation = new Dictionary<long, CSkiaTouchInformation>();

        public bool m_bSupportRotate = false;
        public bool m_bSupportPinchPan = true;
        public bool m_bSupportMove = true;

        protected DateTime? m_LastSelectActionDateTime = null;
        protected double m_MaxDblClkTimeDiff = 200;

        protected Point? m_LastSelectActionLocation = null;
        protected double m_MinDistForMoveInPt = 5;
        bool m_bRotateDisabledBecauseHasMovedTooMuch;

        public double  m_DPIFaktor = 1;

        public SKCanvasViewWithTouch()
        {
        }

        // Touch-Routinen ab hier....
        protected virtual void OnNewTouchAction_Select_Enter(SKPoint Location)
        { }

        protected virtual void OnNewTouchAction_Select_Cancel()
        { }

        protected virtual void OnNewTouchAction_Select_Done(SKPoint Location)
        { }

        // Wenn diese funktion true zurückgibt, wird OnNewTouchAction_Select_Done nicht aufgerufen.
        protected virtual bool OnNewTouchAction_DblClick(SKPoint Location)
        {
            return false;
        }
        
        protected virtual void OnNewTouchAction_Move_Enter(SKPoint Location)
        { }

        protected virtual void OnNewTouchAction_Move_Cancel()
        { }

        protected virtual void OnNewTouchAction_Move_Done()
        { }

        protected virtual void OnNewTouchAction_PinchPan_Enter()
        { }

        protected virtual void OnNewTouchAction_PinchPan_Cancel()
        { }

        protected virtual void OnNewTouchAction_PinchPan_Done()
        { }


        protected virtual void OnNewTouchAction_Rotate_Enter()
        { }

        protected virtual void OnNewTouchAction_Rotate_Cancel()
        { }

        protected virtual void OnNewTouchAction_Rotated(double angle)
        { }

        protected virtual void OnNewTouchAction_Rotate_Done()
        { }


        protected virtual void OnNewTouchAction_Moved(CSkiaTouchInformation Info)
        { }

        protected virtual void OnNewTouchAction_DoPinchPan(float dx, float dy, float zoom)
        { }


        private void OnNewTouchAction_Cancel_Current()
        {
            switch (m_TouchMode)
            {
                case T_SkiaTouchMode.Select:
                    OnNewTouchAction_Select_Cancel();
                    break;
                case T_SkiaTouchMode.Move:
                    OnNewTouchAction_Move_Cancel();
                    break;
                case T_SkiaTouchMode.PinchPan:
                    OnNewTouchAction_PinchPan_Cancel();
                    break;
                case T_SkiaTouchMode.Rotate:
                    OnNewTouchAction_Rotate_Cancel();
                    break;
                default:
                    break;
            }

        }

        private void OnNewTouchAction_EnterNewMode(T_SkiaTouchMode NewMode, SKPoint Location)
        {
            if (m_TouchMode == NewMode)
            {
                return;
            }

            OnNewTouchAction_Cancel_Current();

            m_TouchMode = NewMode;

            switch (m_TouchMode)
            {
                case T_SkiaTouchMode.Select:
                    OnNewTouchAction_Select_Enter(Location);
                    break;
                case T_SkiaTouchMode.Move:
                    OnNewTouchAction_Move_Enter(Location);
                    break;
                case T_SkiaTouchMode.PinchPan:
                    OnNewTouchAction_PinchPan_Enter();
                    break;
                case T_SkiaTouchMode.Rotate:
                    OnNewTouchAction_Rotate_Enter();
                    break;
                default:
                    break;
            }

        }

        protected virtual void OnNewTouchAction_Done(CSkiaTouchInformation CurTouchInformation) // kann NULL sein
        {
            T_SkiaTouchMode TouchModeToCancel = m_TouchMode;
            m_TouchMode = T_SkiaTouchMode.None;


            switch (TouchModeToCancel)
            {
                case T_SkiaTouchMode.Select:
                    if (CurTouchInformation != null)
                    {
                        bool bSingleClickProcessed = true;

                        if (m_LastSelectActionLocation != null && m_LastSelectActionDateTime != null)
                        {
                            double dt = (DateTime.Now - m_LastSelectActionDateTime.Value).TotalMilliseconds;

                            if (dt < m_MaxDblClkTimeDiff)
                            {
                                double dist = Math.Sqrt(
                                       Math.Pow(m_LastSelectActionLocation.Value.X - CurTouchInformation.m_CurrentLocation.X, 2) +
                                        Math.Pow(m_LastSelectActionLocation.Value.Y - CurTouchInformation.m_CurrentLocation.Y, 2)
                                        );

                                if (dist < m_MinDistForMoveInPt)
                                {
                                    bSingleClickProcessed = !OnNewTouchAction_DblClick(CurTouchInformation.m_StartLocation);
                                }

                            }

                        }

                        if (bSingleClickProcessed)
                        {

                            m_LastSelectActionDateTime = DateTime.Now;
                            m_LastSelectActionLocation = new Point(CurTouchInformation.m_CurrentLocation.X, CurTouchInformation.m_CurrentLocation.Y);

                            OnNewTouchAction_Select_Done(CurTouchInformation.m_StartLocation);
                        }

                    }
                    break;
                case T_SkiaTouchMode.Move:
                    OnNewTouchAction_Move_Done();
                    break;
                case T_SkiaTouchMode.PinchPan:
                    OnNewTouchAction_PinchPan_Done();
                    break;
                case T_SkiaTouchMode.Rotate:
                    OnNewTouchAction_Rotate_Done();
                    break;
                default:
                    break;
            }

        }


        public virtual double GetMinDistForMoveInPixel()
        {
            return m_MinDistForMoveInPt;
        }


        protected void CancelAllTouchActions()
        {
            OnNewTouchAction_EnterNewMode(T_SkiaTouchMode.AllCancelled, new SKPoint(0, 0));
        }


        protected void ReInitStartLoc()
        {
            foreach (var kv in m_TouchInformation)
            {
                kv.Value.m_StartLocation.X = kv.Value.m_CurrentLocation.X;
                kv.Value.m_StartLocation.Y = kv.Value.m_CurrentLocation.Y;
            }
        }


        protected SKPoint? LastTouchLocation;


        private T_SkiaTouchMode LastMode = T_SkiaTouchMode.None;


        // Hier wird wirklich versucht, eine state machine zu haben. 
        protected virtual void OnNewTouchAction(object sender, SKTouchEventArgs args)
        {
            SKPoint Location = args.Location;

            // Wenn Pressed oder down handelt es sich um den ersten Touchpunkt.
            // Wenn pressed nightmehr vorhanden ist wird wieder auf select zurückgestellt.
            // Manchmal gibt es keine Moved, sonder sieht man nur PRESSED. In einem solchen Fall stellt meine Touch-State-Machine nicht weiter.

            CSkiaTouchInformation OldValue = null;

            if (m_TouchInformation.TryGetValue(args.Id, out OldValue))
            {
                OldValue.m_CurrentLocation.X = Location.X;
                OldValue.m_CurrentLocation.Y = Location.Y;
            }

            // Noch ein bugfix: bei android kommt MOVE-Event auch ohne Verschiebung
            if (args.ActionType == SKTouchAction.Moved)
            {
                if (OldValue != null)
                {
                    if (OldValue.m_Dist < 2)
                    {
                        return; // Touch wird als solcher nicht behandelt
                    }

                }

            }


            if (args.ActionType == SKTouchAction.Pressed || args.ActionType == SKTouchAction.Entered)
            {
                List<long> killList = new List<long>();

                foreach (var kv in m_TouchInformation)
                {
                    if (!kv.Value.m_bFingerDown)
                    {
                        killList.Add(kv.Key);
                    }
                }

                foreach (var kill in killList)
                {
                    m_TouchInformation.Remove(kill);
                }

            }
            else if (OldValue == null && m_TouchInformation.Count > 0 && m_TouchMode != T_SkiaTouchMode.None)
            {
                OnNewTouchAction_EnterNewMode(T_SkiaTouchMode.AllCancelled, Location);
            }

            List<CSkiaTouchInformation> List = new List<CSkiaTouchInformation>();

            foreach (var kv in m_TouchInformation)
            {
                List.Add(kv.Value);
            }


            switch (args.ActionType)
            {

                case SKTouchAction.Pressed: // Finger touch
                    if (m_TouchInformation.Count == 0)
                    {
                        LastTouchLocation = Location;
                    }

                    m_TouchInformation[args.Id] = new CSkiaTouchInformation(args.Id, Location);


                    if (m_TouchInformation.Count == 1 && m_TouchMode == T_SkiaTouchMode.None)
                    {
                        OnNewTouchAction_EnterNewMode(T_SkiaTouchMode.Select, Location);
                    }
                    else
                    {

                        // 2 Finger
                        if (m_TouchInformation.Count == 2 &&
                            (m_TouchMode == T_SkiaTouchMode.Move || m_TouchMode == T_SkiaTouchMode.Select))
                        {
                            //  Neu Zweifinger in Select oder in Move
                            m_bRotateDisabledBecauseHasMovedTooMuch = false;
                            OnNewTouchAction_EnterNewMode( m_bSupportPinchPan ? T_SkiaTouchMode.PinchPan : T_SkiaTouchMode.AllCancelled, Location);
                            ReInitStartLoc();
                        }
                        else if (m_TouchInformation.Count > 2)
                        {
                            if (m_TouchMode != T_SkiaTouchMode.AllCancelled)
                            {
                                OnNewTouchAction_EnterNewMode(T_SkiaTouchMode.AllCancelled, Location);
                            }
                        }
                    }
                    break;
                case SKTouchAction.Moved:
                    // Erstmal prüfen, ob wir von Select auf Move wechseln können

                    if (OldValue != null)
                    {
                        if (m_TouchMode == T_SkiaTouchMode.Select &&
                            OldValue.m_Dist >= GetMinDistForMoveInPixel()
                            )
                        {
                            OnNewTouchAction_EnterNewMode(m_bSupportMove ? T_SkiaTouchMode.Move : T_SkiaTouchMode.AllCancelled, OldValue.m_StartLocation);
                        }
                    }

                    // Das machen wir bei Move
                    if (m_TouchMode == T_SkiaTouchMode.Move)
                    {
                        if (OldValue != null)
                        {
                            OnNewTouchAction_Moved(OldValue);
                        }
                    }
                    // Dann noch PinchPan und Rotate
                    if (m_TouchMode == T_SkiaTouchMode.PinchPan)
                    {
                        if (List.Count == 2) // Sollte stimmen
                        {
                            // Checken, ob wir von PinchPan nach Rotate wechseln wollen. Nur einmal machen.
                            if (!m_bRotateDisabledBecauseHasMovedTooMuch)
                            {
                                m_bRotateDisabledBecauseHasMovedTooMuch = (List[0].m_Dist >= GetMinDistForMoveInPixel() && List[1].m_Dist >= GetMinDistForMoveInPixel());

                                if (m_bRotateDisabledBecauseHasMovedTooMuch)
                                {
                                    CObject.TraceRelease("Has moved too much for rotate");
                                }
                            }

                            // Unterschied zwischen Rotate und PinchPan ist meist nur der Winkel

                            // zuerst checken wir aber, ob wir auf ROTATE wechseln wollen...
                            double angle = List[0].CalcRotate(List[1]);
                            double minAngle = List[0].GetMinForRotate(List[1], GetMinDistForMoveInPixel());


                            if (!m_bRotateDisabledBecauseHasMovedTooMuch && Math.Abs(angle) > minAngle)
                            {
                                OnNewTouchAction_EnterNewMode(
                                    m_bSupportRotate ? T_SkiaTouchMode.Rotate : T_SkiaTouchMode.AllCancelled, Location
                                    );
                            }
                            else
                            {
                                float dx, dy, zoom;
                                List[0].CalcPinchPan(List[1], out dx, out dy, out zoom);

                                OnNewTouchAction_DoPinchPan(dx, dy, zoom);
                            }
                        }
                    }
                    if (m_TouchMode == T_SkiaTouchMode.Rotate)
                    {
                        if (List.Count == 2) // Sollte stimmen
                        {
                            double angle = List[0].CalcRotate(List[1]);
                            OnNewTouchAction_Rotated(angle);
                        }
                    }
                    break;
                case SKTouchAction.Released:
                case SKTouchAction.Exited:
                    if (OldValue == null)
                    {
                        m_TouchMode = T_SkiaTouchMode.None;
                    }
                    else
                    {
                        OldValue.m_bFingerDown = false;

                        // Kontrolle, daß noch nicht alle Finger weg sind
                        int Anz = 0;
                        foreach (var kv in m_TouchInformation)
                        {
                            if (kv.Value.m_bFingerDown)
                            {
                                Anz++;
                            }
                        }

                        if (Anz == 0)
                        {
                            OnNewTouchAction_Done(OldValue);
                            m_TouchInformation.Clear();
                        }
                    }

                    break;
                case SKTouchAction.Cancelled:
                    m_TouchInformation.Clear();
                    OnNewTouchAction_EnterNewMode(T_SkiaTouchMode.None, Location);
                    break;
                case SKTouchAction.Entered:
                    // nichts....
                    break;
                default:
                    break;
            }

            if (LastMode != m_TouchMode)
            {
                LastMode = m_TouchMode;
            }

            args.Handled = true;
        }



        public bool HasTouchEffekt()
        {
            return EnableTouchEvents;
        }


        public void AddTouchEffekt()
        {
            if (!HasTouchEffekt())
            {
                Touch += OnNewTouchAction;
                EnableTouchEvents = true;
            }

        }

        public void RemoveTouchEffekt()
        {
            if (HasTouchEffekt())
            {
                Touch -= OnNewTouchAction;
                EnableTouchEvents = false;
            }
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            if (Height <= 0.001 || e.Info.Height < 0)
            {
                m_DPIFaktor = 1;
            }
            else
            {
                m_DPIFaktor = Height / e.Info.Height;
            }

            m_MinDistForMoveInPt =  10* ObbeNex.Base.COSDesignHelper.m_Density;

            base.OnPaintSurface(e);
        }

    }
}
