using System.Threading.Tasks;
using MelviRix.APIService.Base;
using MelviRix.APIService.UserService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Managers.UserAuthentication;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The sign-in rules the login page rests on, through the manager and API service the app
    /// registers, against the server stand-in: a right password gives a token, a wrong one the
    /// "no match" status, and the token is what the next call is authorised by.
    /// </summary>
    public class SignInRulesTests
    {
        [Fact]
        public async Task SeafarerPasswordLoginGivesTokenAndWrongPasswordGivesNoMatch()
        {
            _ = TestServer.Address;
            var manager = new UserAuthenticationManager(new UserApiService(), new NetworkConnectivity(), new ServiceEntityMapper());

            var wrong = await manager.AuthenticateUserLogin("maria.santos@mail.example", "not-her-password", "Android", "Test");
            Assert.Equal(2, wrong.StatusCode);

            var right = await manager.AuthenticateUserLogin("maria.santos@mail.example", "Anchor#2024", "Android", "Test");
            Assert.Equal(0, right.StatusCode);
            Assert.False(string.IsNullOrEmpty(right.Guid));

            ApiServiceBase.AccessToken = right.Guid;
            var user = await manager.RetrieveUserLogin("maria.santos@mail.example");
            Assert.Equal("Maria", user.FirstName);

            ApiServiceBase.AccessToken = "unknown-token";
            var refused = await manager.RetrieveUserLogin("maria.santos@mail.example");
            Assert.Equal(401, refused.StatusCode);
        }
    }
}
