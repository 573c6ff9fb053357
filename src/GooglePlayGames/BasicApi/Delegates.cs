/*
 * Callback signatures: a byte-buffer transform that takes an encrypt flag, plus handlers for a
 * received invitation and a turn-based match, each with an auto flag.
 */
namespace GooglePlayGames.BasicApi {
	public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
