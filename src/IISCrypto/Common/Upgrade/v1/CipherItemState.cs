/*
 * Version 1 states; the upgrader maps Enabled to "-1" and Disabled to "0".
 */
namespace IISCrypto.Common.Upgrade.v1
{
	public enum CipherItemState
	{
		Disabled = 0,
		Enabled = 100
	}
}
