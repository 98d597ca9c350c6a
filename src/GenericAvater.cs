/// <summary>
/// Pooled holder of a 3D avatar, shown behind the avatar details menu.
/// </summary>
public class GenericAvater : PoolObject
{
	public Avater3D avater3D;

	public void Show(AldaRex.PR_Avater avater)
	{
		avater3D.Show(avater.content_url);
	}

	public void Hide()
	{
		avater3D.Hide();
	}
}
