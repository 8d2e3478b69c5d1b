// Stand-in for the sign-in platform's plugin: the types that src/GooglePlayGames and src/Com
// declare against, as empty declarations.
namespace GooglePlayGames.BasicApi
{
	public class PlatformConfiguration { }

	public enum CommonStatusCodes { }

	public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class NativeDeclarations { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class PendingResult<T> { }

	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
