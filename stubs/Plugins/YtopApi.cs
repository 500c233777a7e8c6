// Stand-in for the client of the YTop10 promo-code server, which can't be had: like a licence
// server stand-in, it refuses every code and grants nothing.
using UnityEngine;

public static class YtopApi
{
	public static string getBonus(string code)
	{
		Debug.Log("YtopApi: code " + code + " refused");
		return "{\"result\":\"fail\",\"code\":\"\",\"message\":\"Invalid code\"}";
	}
}
