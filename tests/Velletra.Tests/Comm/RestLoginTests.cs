using System;
using System.Threading.Tasks;
using Velletra.Comm.Comm.RestApi;
using Xunit;

namespace Velletra.Tests.Comm
{
    public class RestLoginTests
    {
        [Fact]
        public async Task SeededMemberLogsInAndReadsOwnProfile()
        {
            await using var server = await ServerFixture.Start();
            var ep = await server.Login();

            var profile = await new RestUserCommunication(ep, server.Net).GetUserProfileAsync();

            Assert.Equal("alice@example.com", profile.email);
            Assert.Equal("Alice", profile.ToUserProfileInfo().GetVisibleName());
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            await using var server = await ServerFixture.Start();

            var e = await Assert.ThrowsAsync<ErrorInfo>(() => server.Login(password: "wrong"));

            Assert.Equal(401, e.status);
            Assert.Equal("InvalidCredentials", e.code);
        }

        [Fact]
        public async Task SecondFactorIsAskedForThenChecked()
        {
            await using var server = await ServerFixture.Start(d => { d.users[0].mfaCode = "123456"; d.users[0].mfaMethod = "totp"; });
            var users = new RestUserCommunication(server.Endpoint, server.Net);

            var ask = await Assert.ThrowsAsync<RestUserCommunication.VelletraAuthMfaTokenRequiredException>(() =>
                users.PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest { email = ServerFixture.Email, password = ServerFixture.Password }));
            var wrong = await Assert.ThrowsAsync<ErrorInfo>(() =>
                users.PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest { email = ServerFixture.Email, password = ServerFixture.Password, mfaToken = "000000" }));
            var ok = await users.PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest { email = ServerFixture.Email, password = ServerFixture.Password, mfaToken = "123456" });

            Assert.Equal("totp", ask.MfaMethod);
            Assert.Equal("InvalidMfaToken", wrong.code);
            Assert.False(string.IsNullOrEmpty(ok.token));
        }

        [Fact]
        public async Task GuestJoinsWithCodeButNotWithExpiredCode()
        {
            await using var server = await ServerFixture.Start();
            var rooms = new RestRoomCommunication(await server.Login(), server.Net);
            var code = await rooms.MakeRoomJoinCode(new RestRoomCommunication.JoinCodeRequest { roomId = "r-demo" });
            var users = new RestUserCommunication(server.Endpoint, server.Net);

            var guest = await users.PostGuestAccountLoginAsync(code.id, new RestUserCommunication.GuestLoginRequest { screenName = "Visitor" });
            server.Data.joinCodes.Find(j => j.id == code.id).expiresAt = DateTime.UtcNow.AddMinutes(-1);
            var expired = await Assert.ThrowsAsync<ErrorInfo>(() => users.PostGuestAccountLoginAsync(code.id, new RestUserCommunication.GuestLoginRequest { screenName = "Late" }));

            Assert.Equal("r-demo", guest.room.id);
            Assert.Equal(410, expired.status);
            Assert.False(await rooms.ValidateRoomJoinCode(code.id));
        }

        [Fact]
        public async Task GuestMayNotCreateSpaces()
        {
            await using var server = await ServerFixture.Start();
            var code = await new RestRoomCommunication(await server.Login(), server.Net).MakeRoomJoinCode(new RestRoomCommunication.JoinCodeRequest { roomId = "r-demo" });
            var guest = await new RestUserCommunication(server.Endpoint, server.Net).PostGuestAccountLoginAsync(code.id, new RestUserCommunication.GuestLoginRequest { screenName = "Visitor" });

            var e = await Assert.ThrowsAsync<ErrorInfo>(() =>
                new RestRoomCommunication(server.Endpoint.WithAuthorization(guest.token), server.Net).PostCreateRoomAsync(new RestRoomCommunication.CreateRoomRequest { name = "Mine" }));

            Assert.Equal(403, e.status);
        }
    }
}
