/*
 * Gets the device position for a page, requesting the when-in-use location permission first and
 * reporting problems to the user through alerts instead of exceptions. GetLocationAsync returns
 * null when the permission helper reports a message or when reading the position throws; otherwise
 * the inner method prefers the cached last known position and falls back to a fresh query.
 * CalculateDistance gives the distance between two positions in kilometers.
 */
using PlattformSpecific.PermissionHelper;

using Microsoft.Maui.Devices.Sensors;

namespace ObbeNex.Base
{
    public static class GeolocationHelper
    {
        private async static Task<Location> GetLocationAsync_NoTryCatch(Microsoft.Maui.Controls.Page Parent)
        {
            Location location = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLastKnownLocationAsync();
            if (location != null)
            {
                DateTimeOffset dtNetwork = location.Timestamp;
                double dMinutesDiff = (DateTimeOffset.Now - dtNetwork).TotalMinutes;
                // A cached fix older than 10 minutes needs confirmation, e.g. one that is 12.34
                // minutes old is shown as "12.3"; answering Nein discards it.
                if (dMinutesDiff > 10)
                {
                    if(!await Parent.DisplayAlert("Achtung", string.Format("Die Positionsmeldung ist {0:0.0} Minuten alt. Trotzdem verwenden?", dMinutesDiff), "Ja", "Nein"))
                    {
                        location = null;
                    }
                }
            }
            // Reached with no cached fix or with a rejected one; the fresh query may itself still
            // return null.
            if (location == null)
            {
                location = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync();
            }
            return location;
        }

        public async static Task<Location> GetLocationAsync(Microsoft.Maui.Controls.Page Parent)
        {
            string Fehlermeldung = await CPermissionHelper.RequestPermissions(new Microsoft.Maui.ApplicationModel.Permissions.BasePlatformPermission[] { new Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse() });
            if (!string.IsNullOrEmpty(Fehlermeldung))
            {
                await Parent.DisplayAlert("Information", Fehlermeldung, "OK");
                return null;
            }

            try
            {
                return await GetLocationAsync_NoTryCatch(Parent);
            }
            catch (Exception Excpt)
            {
                await Parent.DisplayAlert("Information", Excpt.Message, "OK");
            }
            return null;
        }

        public static Double CalculateDistance(Location? Location1, Location? Location2)
        {
            try
            {
                if ((Location1 != null) && (Location2 != null))
                {
                    return Location.CalculateDistance(Location1, Location2, DistanceUnits.Kilometers);
                }
            }
            catch (Exception)
            {
            }
            // Double.MaxValue stands for an unknown distance when either position is null or the
            // calculation throws, so such entries compare as the farthest.
            return Double.MaxValue;

        }

        public static Double CalculateDistance(Location? Location, double Latitude, double Longitude)
        {
            return CalculateDistance(Location, new Location(Latitude, Longitude));
        }

    }
}
