/*
 * Loads the "StartGame" scene asynchronously and shows progress on a Scrollbar, holding back the
 * scene switch until the bar is nearly full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnterGame : MonoBehaviour
{
    private float progressValue = 0;
    private AsyncOperation async = null;
    public Scrollbar _scrollbar;
    // Start is called before the first frame update
    void Start()
    {
        _scrollbar.size = 0;
        StartCoroutine("LoadScene");
    }
    IEnumerator LoadScene()
    {
        //进入游戏场景
        async = SceneManager.LoadSceneAsync("StartGame");
        //阻止当加载完成自动切换
        async.allowSceneActivation = false;
        // isDone stays false while activation is held back, so this loop keeps running until
        // activation is allowed below.
        while (!async.isDone)
        {
            //当场景未准备完毕（小于0.9）读取进度条赋值给进度条
            if (async.progress < 0.9f)
            {
                progressValue = async.progress;
            }
            else
            {
                //当场景准备完成，通过进度条回弹让其读取满
                progressValue = 1;
            }
            // The size scales with Time.time as well as progress: once progressValue is 1,
            // Time.time = 3.2 gives 1 × 3.2 × 0.3 = 0.96, which passes the 0.95 check.
            _scrollbar.size = progressValue * Time.time*0.3f;
            //当加载完毕，允许场景切换
            if (progressValue >= 0.9 && _scrollbar.size >=0.95)
                async.allowSceneActivation = true;
            yield return null;
        }
    }
}
