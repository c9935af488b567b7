// Tapjoy(TapjoyUnity.Tapjoy)の代役: 接続は成立せず、通貨残高は0のまま
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnCurrencyResponseFailureHandler(string error);

		/// <summary>
		/// Never raised here; the SDK raises it when connecting succeeds.
		/// </summary>
		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnCurrencyResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnCurrencyResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;

		//仮想通貨の名前と残高
		private const string CURRENCY_NAME = "Point";
		private static int sBalance = 0;

		/// <summary>
		/// Replies at once from a local balance that nothing credits; the SDK queries its server.
		/// </summary>
		public static void GetCurrencyBalance()
		{
			if (OnGetCurrencyBalanceResponse != null)
			{
				OnGetCurrencyBalanceResponse(CURRENCY_NAME, sBalance);
			}
		}

		public static void SpendCurrency(int amount)
		{
			if (amount > sBalance)
			{
				if (OnSpendCurrencyResponseFailure != null)
				{
					OnSpendCurrencyResponseFailure("Balance too low");
				}
				return;
			}
			sBalance -= amount;
			if (OnSpendCurrencyResponse != null)
			{
				OnSpendCurrencyResponse(CURRENCY_NAME, sBalance);
			}
		}
	}
}
