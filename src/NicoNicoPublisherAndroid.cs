/*
 * Adapts the abstract publisher to Android by forwarding nearly every property and command to a
 * Java wrapper object through AndroidJavaObject calls named by string. The base class's Create
 * builds it from a parsed Program and that wrapper. Enum values cross the boundary as plain ints,
 * so their order must match the Java side. Only the program data and the composition layout are
 * held in C#; everything else is read from Java on each access.
 */
using UnityEngine;

internal class NicoNicoPublisherAndroid : NicoNicoPublisher
{
    /// <summary>
    /// Parsed once at construction and returned as is, so its statistics are a snapshot and are not
    /// refreshed from Java.
    /// </summary>
    private NicoNicoPublisher.Program program;

    /// <summary>
    /// Target of every Java call below; method names are plain strings, so a mismatch with the Java
    /// side surfaces only when that member is used at runtime.
    /// </summary>
    private AndroidJavaObject publishWrapperObject;

    /// <summary>
    /// Kept only on the C# side and null until a value is assigned.
    /// </summary>
    private VideoCompositionLayout videoCompositionLayout;

    /// <summary>
    /// 配信データを保持した基本配信クラスを初期化する。ラッパーで包まれた Android クラスを生成する。
    /// </summary>
    /// <param name="program">
    /// <param name="javaObject">
    public NicoNicoPublisherAndroid(NicoNicoPublisher.Program program, AndroidJavaObject javaObject)
    {
        this.program = program;
        this.publishWrapperObject = javaObject;
    }

    /// <summary>
    /// 放送中かを取得する。
    /// </summary>
    /// <value><c>true</c> 放送中.</value>
    public override bool IsPublishing
    {
        get
        {
            return publishWrapperObject.Call<bool>("isPublishing");
        }
    }

    /// <summary>
    /// 一時停止しているかを取得する。
    /// </summary>
    /// <value><c>true</c> 一時停止中.</value>
    public override bool IsPaused
    {
        get
        {
            return publishWrapperObject.Call<bool>("isPaused");
        }
    }

    /// <summary>
    /// 配信品質を取得する。
    /// </summary>
    /// <value>配信品質</value>
    public override NicoNicoPublisher.Quality PublishQuality
    {
        get 
        { 
            // Quality travels as its int ordinal, BestAudio 0 through BestVideo 4, so reordering
            // the enum changes which quality Java receives.
            return (NicoNicoPublisher.Quality)publishWrapperObject.Call<int>("getQuality");
        }

        set 
        { 
            publishWrapperObject.Call("setQuality", (int)value);
        }
    }

    /// <summary>
    /// カメラ入力モードの有無 を取得する。
    /// </summary>
    /// <value>カメラ入力モードの有無</value>
    public override NicoNicoPublisher.CameraMode PublishCameraMode
    {
        get 
        { 
            // CameraMode travels as its ordinal too, Off 0 through CameraAndMicrophone 3, under
            // the same ordering rule as Quality.
            return (NicoNicoPublisher.CameraMode)publishWrapperObject.Call<int>("getCameraMode");
        }

        set 
        { 
            publishWrapperObject.Call("setCameraMode", (int)value);
        }
    }

    /// <summary>
    /// マイクゲインを取得する。
    /// </summary>
    /// <value>マイクゲイン</value>
    public override float MicrophoneGain
    {
        get 
        { 
            return publishWrapperObject.Call<float>("getMicrophoneGain");
        }
        set 
        { 
            // The value is passed through unchanged; the 0.0 to 10.0 range named in the base class
            // is not clamped here.
            publishWrapperObject.Call("setMicrophoneGain", value);
        }
    }

    /// <summary>
    /// 生配信番組データを取得する。
    /// </summary>
    /// <value>生配信番組データ</value>
    public override Program PublishProgram
    {
        get
        {
            return this.program;
        }
    }

    /// <summary>
    /// 経過時間を取得する。
    /// </summary>
    /// <value>経過時間</value>
    public override float ElapsedTime
    {
        get
        {
            return publishWrapperObject.Call<float>("getElapsedTime");
        }
    }

    /// <summary>
    /// 残り時間を取得する。
    /// </summary>
    /// <value>残り時間</value>
    public override float RemainingTime
    {
        get
        {
            return publishWrapperObject.Call<float>("getRemainingTime");
        }
    }

    /// <summary>
    /// Activityに貼り付けられるViewの表示非表示。
    /// </summary>
    /// <value>真偽値</value>
    public override bool IsCommentVisible
    {
        get
        {
            return publishWrapperObject.Call<bool>("isCommentVisible");
        }
        set
        {
            publishWrapperObject.Call("setCommentVisible", value);

        }
    }

    /// <summary>
    /// ViewのActivityに対する位置等のレイアウト情報。
    /// </summary>
    /// <value>コメントレイアウト</value>
    public override Rect CommentStageRect
    {
        get
        {
            // The using block releases the Java reference once the four values are read; left and
            // top are read as fields, width and height are called as methods.
            using(AndroidJavaObject rect = publishWrapperObject.Call<AndroidJavaObject>("getCommentStageRect"))
            {
                return new Rect()
                {
                    x = rect.Get<int>("left"),
                    y = rect.Get<int>("top"),
                    width  = rect.Call<int>("width"),
                    height = rect.Call<int>("height"),
                };
            }
        }
        set
        {
            // Float to int casts truncate toward zero, so an x of 10.7 arrives as 10 and a width
            // of 99.9 as 99; reading the property back then gives the truncated values.
            publishWrapperObject.Call("setCommentStageRect", (int)value.x, (int)value.y, (int)value.width, (int)value.height);
        }
    }

    /// <summary>
    /// 生放送を開始する。
    /// 放送の準備が出来次第生放送を開始し、生放送開始のトリガーとなる一連のプロセスを開始する。!
    /// 放送準備が出来ない場合: プロセスを開始しない・失敗を返す
    /// </summary>
    /// <returns><c>true</c>開始時 TRUE が返る.</returns>
    /// <c>false</c> 初期化未済時、または放送中に呼び出された時 FALSE が返る.
    public override bool StartPublishing()
    {
        // The result is whatever Java returns; no publishing state is checked on the C# side
        // before the call.
        return publishWrapperObject.Call<bool>("startPublishing");
    }

    /// <summary>
    /// 生放送を停止する。
    /// </summary>
    /// <returns><c>true</c>停止時 TRUE が返る.</returns>
    /// <c>false</c> 初期化未済時、または放送中ない時に呼び出された時 FALSE が返る.
    public override bool StopPublishing()
    {
        return publishWrapperObject.Call<bool>("stopPublishing");
    }

    /// <summary>
    /// 放送を一時停止する。
    /// </summary>
    /// <returns><c>true</c>停止時 TRUE が返る.</returns>
    /// <c>false</c> 初期化未済時、または配信していない場合、既に一時停止中の時に呼び出された時 FALSE が返る.
    public override bool PausePublishing()
    {
        return publishWrapperObject.Call<bool>("pausePublishing");
    }

    /// <summary>
    /// 一時停止した放送を再開する。
    /// </summary>
    /// <returns><c>true</c> 一時停止を再開した時 TRUE が返る.</returns>
    /// <c>false</c> 放送を再開できない時 FALSE が返る.
    public override bool RestartPublishing()
    {
        // Like start, stop and pause, this relies entirely on the Java wrapper to reject calls
        // made in the wrong state.
        return publishWrapperObject.Call<bool>("restartPublishing");
    }

    /// <summary>
    /// 放送者コメントを投稿する。
    /// </summary>
    /// <param name="comment">コメント.</param>
    public override void PostBroadcasterComment(string comment)
    {
        publishWrapperObject.Call("postBroadcasterComment", comment);
    }

    /// <summary>
    /// 映像の合成レイアウト情報デフォルトは PortraitCenter と黒背景.
    /// </summary>
    public override VideoCompositionLayout PublishVideoCompositionLayout
    {
        get {
            return this.videoCompositionLayout;
        }

        set {
            // The warning is logged on every assignment, and the stored layout is never passed to
            // the Java wrapper, so it only comes back through the getter.
            Debug.LogWarning ("VideoCompositionLayout is not supported for Android");
            this.videoCompositionLayout = value;
        }
    }
}
