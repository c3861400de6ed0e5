/*
 * Declares two single-method interfaces, one for refreshing and one for switching sound.
 */
using UnityEngine;

namespace Assets.scripts.UI.Find
{
    public interface IRefresh
    {
        //这是刷新接口

        void Refresh();
    }

    public interface ISound
    {
        //音效接口

        void SoundSwitch();
    }
}
