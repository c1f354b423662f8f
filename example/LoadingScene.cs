// The "loading" scene: Loading (Loading component), Loading/LoadingSlider.
using static SceneKit;

public static class LoadingScene
{
	public static void Build()
	{
		Loading loading = Add<Loading>("Loading");
		loading.loadingSlider = Slider("LoadingSlider", loading.gameObject);
	}
}
