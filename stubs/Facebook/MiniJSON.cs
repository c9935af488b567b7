// Stand-in of the Facebook SDK's MiniJSON namespace: nothing of it is called, the namespace only has to exist.
namespace Facebook.MiniJSON
{
	static class Json
	{
	}
}
