/*
 * Declares a result whose only member reports its Status.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.OurUtils;

namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		Status getStatus();
	}
}
