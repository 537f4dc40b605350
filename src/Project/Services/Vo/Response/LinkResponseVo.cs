/*
 * Reply body holding only an integer ResponseCode.
 */
namespace Assets.Scripts.Project.Services.Vo.Response
{
	public class LinkResponseVo
	{
		public int ResponseCode;
	}
}
