/*
 * Checks that StatusIsSuccess treats only ResponseStatus 1 as success, and 0 and -1 as failure.
 */
using GooglePlayGames.BasicApi;
using Xunit;

public class CommonTypesUtilTests
{
	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	[InlineData(-1, false)]
	public void OnlyPositiveStatusSucceeds(int status, bool success)
	{
		Assert.Equal(success, CommonTypesUtil.StatusIsSuccess((ResponseStatus)status));
	}
}
