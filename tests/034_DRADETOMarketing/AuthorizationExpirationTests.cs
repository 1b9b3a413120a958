/*
 * Checks when an authorization counts as expired, setting the static enable flag and last day and
 * putting both back in finally, because they are shared state.
 */
using System;
using DRADETO.Marketing.Authoriaztion;
using Xunit;

namespace Tests.Marketing
{
    public class AuthorizationExpirationTests
    {
        [Fact]
        public void AuthorizationExpiresOnlyWhenEnabledAndPastItsLastDay()
        {
            bool oldEnable = AuthorizationExpiration.ExpirationEnable;
            DateTime oldDate = AuthorizationExpiration.ExpirationDate;
            try
            {
                AuthorizationExpiration.ExpirationEnable = true;
                AuthorizationExpiration.ExpirationDate = DateTime.Today.AddDays(-1);
                // A last day of yesterday is expired.
                Assert.True(AuthorizationExpiration.IsExpired);

                AuthorizationExpiration.ExpirationDate = DateTime.Today;
                // Today is still inside the authorization.
                Assert.False(AuthorizationExpiration.IsExpired);

                AuthorizationExpiration.ExpirationDate = DateTime.Today.AddDays(-1);
                AuthorizationExpiration.ExpirationEnable = false;
                // With the flag off, a past date does not make it expire.
                Assert.False(AuthorizationExpiration.IsExpired);
            }
            finally
            {
                AuthorizationExpiration.ExpirationEnable = oldEnable;
                AuthorizationExpiration.ExpirationDate = oldDate;
            }
        }
    }
}
