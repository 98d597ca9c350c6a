/*
 * Button that shows one clan logo sprite. Once started, it routes its button's selection to
 * onLogoSelected, which broadcasts the icon's current sprite through the clan-logo-changed event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AldaRex
{
    public class ClanLogoButton : PoolObject 
    {
        public Image imgIcon;
        public UI_Button btnClanLogo;
        string spriteName;
        
        protected override void Started ()
        {
            base.Started ();

            // Registration happens in Started, after the base class has run, so clicks arrive only
            // after this point.
            btnClanLogo.AddEventListener( gameObject, "onLogoSelected", "onSelectionChanged" );    
        }

        public void Initialise( Sprite sprite )
        {
            imgIcon.sprite = sprite;
            spriteName = sprite.name;
        }

        void onLogoSelected()
        {
            PR_Events.FireClanLogoChanged( imgIcon.sprite );
        }
    }
}
