// Stand-in for Plugin.Geolocator: the position is the one the host gives the phone (StandIn.Location).
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;

namespace Plugin.Geolocator.Abstractions
{
	public class Position
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public class GeolocationException : Exception
	{
		public GeolocationException(string message) : base(message) { }
	}

	public interface IGeolocator
	{
		double DesiredAccuracy { get; set; }
		Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false);
	}
}

namespace Plugin.Geolocator
{
	using Plugin.Geolocator.Abstractions;

	public static class CrossGeolocator
	{
		public static IGeolocator Current { get; } = new Locator();

		class Locator : IGeolocator
		{
			public double DesiredAccuracy { get; set; } = 100;

			/// <summary>
			/// Timeout, token, heading and DesiredAccuracy are ignored here; the real plugin
			/// cancels the request when its timeout or token fires.
			/// </summary>
			public Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false)
			{
				if (!StandIn.Permissions.TryGetValue(Android.Manifest.Permission.AccessFineLocation, out var granted) || !granted)
					return Task.FromException<Position>(new GeolocationException("Unauthorized"));
				if (StandIn.Location == null)
					return Task.FromException<Position>(new GeolocationException("PositionUnavailable"));
				var (lat, lon) = StandIn.Location.Value;
				StandIn.Print($"location: {lat} {lon}");
				return Task.FromResult(new Position { Latitude = lat, Longitude = lon });
			}
		}
	}
}
