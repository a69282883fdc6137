// On Android MAUI's ScrollViewHandler.PlatformView is Microsoft.Maui.Platform.MauiScrollView; in the
// plain net10.0 build a handler's PlatformView is typed object. This alias lets CScrollView keep the
// platform view unchanged (its RequestDisallowInterceptTouchEvent comes from Android.Views).
global using MauiScrollView = System.Object;
