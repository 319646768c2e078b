// Replacement for the Android side's Java publish wrapper, which NicoNicoPublisherAndroid calls
// through AndroidJavaObject. It keeps the publishing state, the settings and the clock; the comment
// server is not rebuilt: posted broadcaster comments are kept in order and written to standard output.
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// 配信の状態と設定を保持する配信ラッパー。
/// </summary>
public class PublishWrapper
{
    /// <summary>
    /// 投稿された放送者コメント (投稿順)。
    /// </summary>
    public List<string> postedComments = new List<string>();

    private float programLength;
    private Stopwatch clock = new Stopwatch();
    private bool publishing;
    private bool paused;
    private int quality = 2;
    private int cameraMode = 0;
    private float microphoneGain = 1.0f;
    private bool commentVisible = true;
    private android.graphics.Rect commentStageRect = new android.graphics.Rect();

    /// <param name="programLength">番組の長さ(ミリ秒).</param>
    public PublishWrapper(float programLength)
    {
        this.programLength = programLength;
    }

    public bool startPublishing()
    {
        if(this.publishing)
        {
            return false;
        }
        this.publishing = true;
        this.clock.Restart();
        return true;
    }

    public bool stopPublishing()
    {
        if(!this.publishing)
        {
            return false;
        }
        this.publishing = false;
        this.paused = false;
        this.clock.Stop();
        return true;
    }

    public bool pausePublishing()
    {
        if(!this.publishing || this.paused)
        {
            return false;
        }
        this.paused = true;
        return true;
    }

    public bool restartPublishing()
    {
        if(!this.paused)
        {
            return false;
        }
        this.paused = false;
        return true;
    }

    public bool isPublishing()
    {
        return this.publishing;
    }

    public bool isPaused()
    {
        return this.paused;
    }

    public int getQuality()
    {
        return this.quality;
    }

    public void setQuality(int quality)
    {
        this.quality = quality;
    }

    public int getCameraMode()
    {
        return this.cameraMode;
    }

    public void setCameraMode(int cameraMode)
    {
        this.cameraMode = cameraMode;
    }

    public float getMicrophoneGain()
    {
        return this.microphoneGain;
    }

    /// <summary>
    /// ゲインを 0.0 - 10.0 に収めて保持する。
    /// </summary>
    public void setMicrophoneGain(float gain)
    {
        this.microphoneGain = Math.Clamp(gain, 0.0f, 10.0f);
    }

    /// <summary>
    /// 開始からの経過時間(ミリ秒)。開始前は 0、停止時に止まる。
    /// </summary>
    public float getElapsedTime()
    {
        return (float)this.clock.Elapsed.TotalMilliseconds;
    }

    /// <summary>
    /// 番組の長さから経過時間を引いた残り時間(ミリ秒)。0 を下回らない。
    /// </summary>
    public float getRemainingTime()
    {
        return Math.Max(0.0f, this.programLength - getElapsedTime());
    }

    public bool isCommentVisible()
    {
        return this.commentVisible;
    }

    public void setCommentVisible(bool visible)
    {
        this.commentVisible = visible;
    }

    public android.graphics.Rect getCommentStageRect()
    {
        return this.commentStageRect;
    }

    public void setCommentStageRect(int x, int y, int width, int height)
    {
        this.commentStageRect = new android.graphics.Rect() { left = x, top = y, right = x + width, bottom = y + height };
    }

    /// <summary>
    /// 放送者コメントを保持し、標準出力に書き出す。
    /// </summary>
    public void postBroadcasterComment(string comment)
    {
        this.postedComments.Add(comment);
        Console.WriteLine(comment);
    }
}

namespace android.graphics
{
    /// <summary>
    /// Replacement for android.graphics.Rect: 左上と右下の座標で表す矩形。
    /// </summary>
    public class Rect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public int width()
        {
            return this.right - this.left;
        }

        public int height()
        {
            return this.bottom - this.top;
        }
    }
}
