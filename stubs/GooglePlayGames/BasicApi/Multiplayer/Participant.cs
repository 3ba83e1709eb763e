// Stand-in of the Play Games plug-in's room participant and its player profile.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        internal Participant(string participantId, Player player)
        {
            ParticipantId = participantId;
            Player = player;
        }

        public string ParticipantId { get; }

        public Player Player { get; }
    }

    public class Player
    {
        internal Player(string userName, string avatarURL)
        {
            this.userName = userName;
            AvatarURL = avatarURL;
        }

        public string userName { get; }

        // Null when the player has no avatar.
        public string AvatarURL { get; }
    }
}
