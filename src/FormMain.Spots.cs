using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Telvetia
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// Fix modes 0 to 7. The spot modes compare the current frame with its neighbours and
		/// show or apply the result; the position modes align it to the neighbours or to the
		/// master.
		/// </summary>
		public unsafe void AutomaticCalculationsOfSpots()
		{
			int mode = comboBox_fixmode.SelectedIndex ;
			Rectangle bounds = new Rectangle( 0, 0, xsize, ysize ) ;
			Bitmap[] sources ;

			if ( mode == MODE_SET_POSITION )
			{
				if ( bitmap_stable == null )
				{
					label_info.Text = "No master image set." ;
					return ;
				}
				sources = new Bitmap[] { bitmap_stable } ;
			}
			else
			{
				LoadSources() ;

				// Neighbours of another size are refused, as FindSuspicious does.
				if ( bitmap_prev != null && ( bitmap_prev.Width != xsize || bitmap_prev.Height != ysize ) )
				{
					MessageBox.Show( "The size of the previous image is different!" ) ;
					return ;
				}
				if ( bitmap_next != null && ( bitmap_next.Width != xsize || bitmap_next.Height != ysize ) )
				{
					MessageBox.Show( "The size of the following image is different!" ) ;
					return ;
				}
				if ( bitmap_prev == null && bitmap_next == null )
				{
					label_info.Text = "There are no neighbouring images to compare with." ;
					return ;
				}
				sources = new Bitmap[] { bitmap_prev, bitmap_next } ;
			}

			BitmapData bdata = bitmap_current.LockBits( bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb ) ;

			if ( mode == MODE_FIX_POSITION || mode == MODE_SET_POSITION )
			{
				//
				// Fix position and set position
				//

				int sumx = 0 ;
				int sumy = 0 ;
				int count = 0 ;
				int errperpix = 0 ;
				string text = "Translations:" ;
				foreach ( Bitmap source in sources )
				{
					if ( source == null )
						continue ;

					int translationx = 0 ;
					int translationy = 0 ;
					BitmapData bdata_source = source.LockBits( bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb ) ;
					// The translation found moves the current frame onto the source, so it is the
					// shift that MovePicture needs.
					if ( mode == MODE_SET_POSITION )
						FindTranslationOfImage( bdata_source, bdata, ref translationx, ref translationy, ref errperpix, (int)numericUpDown_border.Value ) ;
					else
						FindTranslationOfImage( bdata_source, bdata, ref translationx, ref translationy, ref errperpix ) ;
					source.UnlockBits( bdata_source ) ;

					sumx += translationx ;
					sumy += translationy ;
					count++ ;
					text += " " + translationx + " x " + translationy + " (error " + errperpix + ")" ;
				}
				bitmap_current.UnlockBits( bdata ) ;
				label_translations.Text = text ;

				// The mean of both neighbours: a frame that jumped returns, while a steady camera
				// motion gives opposite translations that cancel out.
				int movex = (int)Math.Round( (double)sumx / count ) ;
				int movey = (int)Math.Round( (double)sumy / count ) ;

				if ( mode == MODE_SET_POSITION )
				{
					if ( errperpix > numericUpDown_tolerance.Value )
					{
						label_info.Text = "The image is too different from the master (error " + errperpix + " is over the tolerance)." ;
						return ;
					}
					if ( !checkBox_alignx.Checked )
						movex = 0 ;
					if ( !checkBox_aligny.Checked )
						movey = 0 ;
				}

				if ( movex != 0 || movey != 0 )
					MovePicture( movex, movey ) ;
				else
					label_info.Text = "The position is already right." ;
				return ;
			}

			//
			// Spot modes
			//

			Bitmap bitmap_copy = new Bitmap( bitmap_current ) ;
			if ( bitmap_average != null )
				bitmap_average.Dispose() ;
			bitmap_average = new Bitmap( xsize, ysize, PixelFormat.Format32bppArgb ) ;

			BitmapData bdata_prev = null ;
			BitmapData bdata_next = null ;
			byte* pp = null ;
			byte* pn = null ;
			if ( bitmap_prev != null )
			{
				bdata_prev = bitmap_prev.LockBits( bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb ) ;
				pp = (byte*)bdata_prev.Scan0 ;
			}
			if ( bitmap_next != null )
			{
				bdata_next = bitmap_next.LockBits( bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb ) ;
				pn = (byte*)bdata_next.Scan0 ;
			}
			BitmapData bdata_average = bitmap_average.LockBits( bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb ) ;
			BitmapData bdata_copy = bitmap_copy.LockBits( bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb ) ;
			byte* pc = (byte*)bdata.Scan0 ;
			byte* pa = (byte*)bdata_average.Scan0 ;
			byte* pf = (byte*)bdata_copy.Scan0 ;

			goodmap = new byte[ xsize, ysize ] ;
			unsafemap = new byte[ xsize, ysize ] ;
			fixmap = new byte[ xsize, ysize ] ;

			// The level above which AddTranslations repairs an unsafe pixel.
			float unsafelevel = ( 2.0f - accuracy / 4.5f ) * unsafesensitivity ;

			stattotal = 0 ;
			statdiff = 0 ;
			statgood = 0 ;
			statunsafe = 0 ;
			statyellow = 0 ;
			statmarked = 0 ;
			statreplace = 0 ;

			for ( int y = 0 ; y < ysize ; y++ )
			{
				for ( int x = 0 ; x < xsize ; x++ )
				{
					int offset = ( y * xsize + x ) * 4 ;
					// dc compares the current pixel with the average of the neighbours, dn the
					// neighbours with each other; each keeps the largest of B, G and R.
					int dc = 0 ;
					int dn = 0 ;
					for ( int c = 0 ; c < 3 ; c++ )
					{
						int sum = 0 ;
						int count = 0 ;
						if ( pp != null )
						{
							sum += pp[offset+c] ;
							count++ ;
						}
						if ( pn != null )
						{
							sum += pn[offset+c] ;
							count++ ;
						}
						pa[offset+c] = (byte)( sum / count ) ;
						dc = Math.Max( dc, Math.Abs( pc[offset+c] - pa[offset+c] ) ) ;
						if ( count == 2 )
							dn = Math.Max( dn, Math.Abs( pp[offset+c] - pn[offset+c] ) ) ;
					}
					pa[offset+3] = 255 ;

					stattotal++ ;
					if ( dc > 0 )
						statdiff++ ;

					if ( dc <= comparelimit )
					{
						goodmap[x,y] = 255 ;
						statgood++ ;
						if ( mode == MODE_SHOW_GOOD )
							pf[offset+1] = 255 ;
					}
					else
					{
						unsafemap[x,y] = (byte)dc ;
						if ( unsafemap[x,y] > unsafelevel )
						{
							statunsafe++ ;
							if ( mode == MODE_SHOW_UNSAFE )
								pf[offset+2] = 255 ;
						}
					}

					// The neighbours agree with each other, so the difference is a spot in this
					// frame and not motion.
					if ( dc > fixlimit && dn <= comparelimit )
					{
						fixmap[x,y] = 255 ;
						statyellow++ ;
						if ( mode == MODE_SHOW_SPOTS )
						{
							pf[offset+1] = 255 ;
							pf[offset+2] = 255 ;
						}
					}
				}
			}

			// Spreads every spot over extend pixels with falling values; Show spots marks the
			// spread in its preview.
			BlurMap( ref fixmap, bdata_copy, extend, mode == MODE_SHOW_SPOTS ) ;

			foreach ( byte value in fixmap )
			{
				if ( value > 0 )
					statmarked++ ;
			}

			if ( mode == MODE_SHOW_FIXES || mode == MODE_FIX_SPOTS )
			{
				if ( distancea == 0 || pp == null || pn == null )
				{
					// Spot pixels take the average of the neighbours, and the spread fades from
					// it back to the pixel's own value.
					for ( int y = 0 ; y < ysize ; y++ )
					{
						for ( int x = 0 ; x < xsize ; x++ )
						{
							if ( fixmap[x,y] > byte.MaxValue - extend )
							{
								double part = ( fixmap[x,y] - ( byte.MaxValue - extend ) ) / (double)extend ;
								int offset = ( y * xsize + x ) * 4 ;
								for ( int c = 0 ; c < 3 ; c++ )
								{
									pf[offset+c] = (byte)Math.Round( pf[offset+c] + ( pa[offset+c] - pf[offset+c] ) * part ) ;
								}
							}
						}
					}
				}
				else
				{
					// Motion-compensated repair from both neighbours. Escape stops it.
					label_info.Text = "Fixing " ;
					break_request = false ;
					auto_in_progress = true ;
					AddTranslations( 16, ysize - 16, sensitivity, bdata_prev, bdata, bdata_next, bdata_copy, true ) ;
					auto_in_progress = false ;
				}

				for ( int offset = 0 ; offset < xsize * ysize * 4 ; offset += 4 )
				{
					if ( pf[offset] != pc[offset] || pf[offset+1] != pc[offset+1] || pf[offset+2] != pc[offset+2] )
						statreplace++ ;
				}
			}

			bitmap_copy.UnlockBits( bdata_copy ) ;
			bitmap_average.UnlockBits( bdata_average ) ;
			if ( bdata_prev != null )
				bitmap_prev.UnlockBits( bdata_prev ) ;
			if ( bdata_next != null )
				bitmap_next.UnlockBits( bdata_next ) ;
			bitmap_current.UnlockBits( bdata ) ;

			if ( mode == MODE_FIX_SPOTS )
			{
				// As Fix logo does it: one undo copy for several runs, the old frame kept as the
				// preview and the fixed copy made current.
				if ( bitmap_undo == null )
				{
					bitmap_undo = new Bitmap( bitmap_current ) ;
				}
				undo_changes = changes ;
				button_undo.Enabled = true ;

				bitmap_alt = bitmap_current ;
				bitmap_current = bitmap_copy ;
				UpdateImageView( true ) ;

				SetChanges( changes + 1 ) ;
			}
			else
			{
				// The show modes leave the current frame untouched and show their preview.
				if ( mode == MODE_SHOW_AVERAGE )
				{
					bitmap_copy.Dispose() ;
					bitmap_copy = new Bitmap( bitmap_average ) ;
				}
				bitmap_alt = bitmap_copy ;
				pictureBox.Image = bitmap_current ;
				UpdateImageView( true ) ;
			}

			label_info.Text = "Pixels " + stattotal + ", different " + statdiff + ", good " + statgood + ", unsafe " + statunsafe +
				", spots " + statyellow + ", marked " + statmarked + ", replaced " + statreplace ;
		}
	}
}
