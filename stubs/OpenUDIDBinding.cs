// Stand-in for the device's OpenUDID plug-in: one random identifier, the same on every call.
using System;

public class OpenUDIDBinding {
	static string identifier = Guid.NewGuid().ToString("N");

	public static string getIdentifier() {
		return identifier;
	}
}
