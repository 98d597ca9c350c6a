using AldaRex;
using Xunit;

public class AndroidPermissionsTests
{
	[Fact]
	public void RawStatusFromThePluginMapsToGrantedOrDenied()
	{
		Assert.Equal(AndroidPermissions.NativeAndroidPermissionStatus.PERMISSION_GRANTED, new AndroidPermissionRequestResult { RawStatus = 0 }.Status);
		Assert.Equal(AndroidPermissions.NativeAndroidPermissionStatus.PERMISSION_DENIED, new AndroidPermissionRequestResult { RawStatus = -1 }.Status);
	}
}
