namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>A login's answer: the token that authorises later calls; guests also get their room and domain.</summary>
    public class TokenResult
    {
        public class RoomRef
        {
            public string id;
            public string name;
        }

        public string token;
        public string domain;
        public RoomRef room;
    }
}
