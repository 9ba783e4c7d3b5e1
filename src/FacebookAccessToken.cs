/*
 * Plain data for an access token: token string, expiry, permissions, user id and a last refresh
 * time that may be null.
 */
using System;
using System.Collections.Generic;

	public class FacebookAccessToken
	{
		public string TokenString { get; set; }
		public DateTime ExpirationTime { get; set; }
		public IEnumerable<string> Permissions { get; set; }
		public string UserId { get; set; }

		public DateTime? LastRefresh { get; set; }
	}
