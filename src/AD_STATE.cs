 /// <summary>
 /// Six states covering initialization success or error, and caching progress or outcome.
 /// </summary>
 public enum AD_STATE {
	 NOT_INITIALIZED,
	 ERROR_INITIALIZE,
	 SUCCESS_INITIALIZE,
	 SUCCESS_CACHED,
	 ERROR_CACHED,
	 CACHING
}
