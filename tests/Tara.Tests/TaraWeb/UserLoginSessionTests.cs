using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.TaraWeb.Code;
using Xunit;

namespace Tara.Tests.TaraWeb
{
    public class UserLoginSessionTests
    {
        private class FakeSession : HttpSessionStateBase
        {
            private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
            public override object this[string name]
            {
                get { object value; return _items.TryGetValue(name, out value) ? value : null; }
                set { _items[name] = value; }
            }
        }

        /// <summary>
        /// Global checks the business services on every request of a session that holds a login; after a
        /// failed start that check raises the start failure, the error page's request included, so a session
        /// that only looked up its login (culture, login page, error page) must hold none.
        /// </summary>
        [Fact]
        public void SessionThatNeverLoggedInHoldsNoLogin()
        {
            var session = new FakeSession();

            UserLoginSession uls = UserLoginSession.Get(session);

            Assert.Null(uls.LoginContext);
            Assert.Null(session[UserLoginSession.SESSION_KEY]);
        }
    }
}
