/*
 * Allows a call only when its first User argument is the current user, compared by UserId; a call
 * with no User argument passes.
 */
using System;
using SiteAPI.Model;

namespace SiteAPI.Security
{
	public class SecurityIsMineFilter : ISecurityFilter
    {
		public SecurityIsMineFilter()
        {
        }

        public bool HasAuthority(SecurityContext context)
        {
			object[] args = context.CallContext.Args;

			User userArg = null;

			for (int i = 0; i < args.Length; i++)
			{
                if (args[i] is User)
                {
					userArg = GetUserFromArg((User)args[i]);

                    // Only the first User argument decides, and a null lookup result is refused.
                    if (userArg != null && userArg.UserId == context.CurrentUser.UserId)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
			
			return true;
        }

		private User GetUserFromArg(User user)
		{
			User refUser = user;
			
			// An argument without an id is looked up by UserName, otherwise by Email. With
			// neither, it keeps its empty id and matches only a current user whose id is also
			// empty.
			if (user.UserId == Guid.Empty)
			{
				IUserManager userMgr = IocContainer.Instance.Resolve(typeof(IUserManager)) as IUserManager;

				if (!String.IsNullOrEmpty(user.UserName))
				{
					refUser = userMgr.GetUserByUsername(user.UserName);
				}
				else if (!String.IsNullOrEmpty(user.Email))
				{
					refUser = userMgr.GetUserByEmail(user.Email);
				}
			}

			return refUser;
		}
    }
}
