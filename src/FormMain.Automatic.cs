/*
 * Runs the automatic fix chosen in the fix-mode combo box on the current frame. In logo mode it
 * works on a copy of the frame. It subtracts the stored logo colours and can estimate a brightness
 * compensation from contrast samples along logo edges. It then brightens the logo area by that
 * compensation and can blur the logo edges. Finally it swaps the copy in as the current frame,
 * keeps the old one as bitmap_alt and raises the change count. The other modes hand off to the
 * level-matching, level-adjusting, repeat or spot routines.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Telvetia
{
	public partial class FormMain : Form
	{
		/// <summary>
		/// Perform automatic calculations to fix the current bitmap.
		/// </summary>
		public unsafe void AutomaticCalculations()
		{
			if ( bitmap_current == null )
				return ;

			if ( comboBox_fixmode.SelectedIndex == MODE_FIX_LOGO )
			{
				//
				// Auto compensate logo
				//

				if ( logo_bitmap == null )
				{
					label_info.Text = "The logo has not been set yet!" ;
					return ;
				}
				// The logo may cover at most xsize/logoxdivider by ysize/logoydivider pixels of
				// the frame.
				if ( logoxsize > ( xsize / logoxdivider ) || logoysize > ( ysize / logoydivider ) )
				{
					label_info.Text = "The logo is too large for this frame!" ;
					return ;
				}

				// The undo copy is made only while none exists, so repeated runs keep the earliest
				// saved frame; undo_changes records the change count that copy belongs to.
				if ( bitmap_undo == null )
				{
					bitmap_undo = new Bitmap( bitmap_current ) ;
				}
				undo_changes = changes ;
				button_undo.Enabled = true ;
				pictureBox.Image = bitmap_undo ;
				label_viewing.Text = TXT_CURRENT ;

				Bitmap bitmap_new = new Bitmap( bitmap_current ) ;
				// Only the top logoymaxpercent of rows is locked, e.g. ysize 576 at 25 percent
				// gives 144 rows.
				int ysizemax = ( ysize * logoymaxpercent / 100 ) ;
				Rectangle rect = new Rectangle( 0, 0, xsize, ysizemax ) ;
				int logocompensation = (int)numericUpDown_logocomp.Value ;
				BitmapData bitmapData = bitmap_new.LockBits( rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb ) ;
				byte* pixel = (byte*)bitmapData.Scan0 ;
				int offset = 0 ;
				int r = 0 ;
				int g = 0 ;
				int b = 0 ;
				double bgval = 0 ;
				double logoval = 0 ;
				int bgcount = 0 ;
				int logocount = 0 ;
				for ( int yi = 0 ; yi < logoysize ; yi++ )
				{
					for ( int xi = 0 ; xi < logoxsize ; xi++ )
					{
						int x = xi + logoxmin ;

						// The offset assumes four bytes per pixel in B, G, R, A order and rows
						// exactly xsize pixels wide.
						offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

						b = pixel[offset+0] ;
						g = pixel[offset+1] ;
						r = pixel[offset+2] ;
						// Brightness is the length of the RGB vector, from 0 for black to about
						// 441.7 for white.
						double val = Math.Sqrt( r * r + b * b + g * g ) ;
						// A logo alpha above zero marks the pixel as logo; all others in the box
						// count as background.
						if ( logo_bitmap[xi,yi,3] > 0 )
						{
							logoval += val ;
							logocount++ ;
						}
						else
						{
							bgval += val ;
							bgcount++ ;
						}
					}
				}

				double bgval2 = 0 ;
				if ( bgcount > 0 )
				{
					bgval2 = ( bgval / bgcount ) ;
				}
				double logoval2 = 0 ;
				if ( logocount > 0 )
				{
					logoval2 = ( logoval / logocount ) ;
				}
				// When the mean logo and background brightness differ by less than 10, no logo is
				// assumed and the pixels stay unchanged. The copy is still swapped in and the
				// change count still rises.
				if ( Math.Abs( logoval2 - bgval2 ) < 10 )
				{
					label_info.Text = "No logo found in this image. (Back Ø " + bgval2.ToString( "#.#" ) + " / Logo Ø " + logoval2.ToString( "#.#" ) + ")" ;
				}
				else
				{
					for ( int yi = 0 ; yi < logoysize ; yi++ )
					{
						for ( int xi = 0 ; xi < logoxsize ; xi++ )
						{
							if ( logo_bitmap[xi,yi,3] > 0 )
							{
								int x = xi + logoxmin ;

								offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

								b = pixel[offset+0] ;
								g = pixel[offset+1] ;
								r = pixel[offset+2] ;

								// Removes the logo's own colour from each logo pixel, clamping
								// each channel at zero.
								b -= logo_bitmap[xi,yi,0] ;
								g -= logo_bitmap[xi,yi,1] ;
								r -= logo_bitmap[xi,yi,2] ;
								if ( b < 0 )
									b = 0 ;
								if ( g < 0 )
									g = 0 ;
								if ( r < 0 )
									r = 0 ;

								pixel[offset+0] = (byte)b ;
								pixel[offset+1] = (byte)g ;
								pixel[offset+2] = (byte)r ;
							}
						}
					}

					// Selection 0 estimates the compensation from the image; any other selection
					// keeps the value already in the numeric box.
					if ( comboBox_compensation.SelectedIndex == 0 )
					{
						ArrayList aalist = new ArrayList() ;
						double bgval3 = -1 ;
						double logoval3 = -1 ;
						int logoignore = 0 ;
						int bgignore = 0 ;
						// Walks each inner row and remembers the brightness of the most recent
						// fully opaque (255) and fully transparent (0) logo pixel; partial alpha
						// values are skipped. Each remembered value expires after four further
						// qualifying pixels, so only nearby pairs across an edge are compared.
						for ( int yi = 1 ; yi < ( logoysize - 1 ) ; yi++ )
						{
							bgval3 = -1 ;
							logoval3 = -1 ;
							for ( int xi = 1 ; xi < ( logoxsize - 1 ) ; xi++ )
							{
								int val = logo_bitmap[xi,yi,3] ;
								if ( val == 0 || val == 255 )
								{
									if ( logoignore > 0 )
									{
										logoignore-- ;
										if ( logoignore == 0 )
										{
											logoval3 = -1 ;
										}
									}
									if ( bgignore > 0 )
									{
										bgignore-- ;
										if ( bgignore == 0 )
										{
											bgval3 = -1 ;
										}
									}

									int x = xi + logoxmin ;

									offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

									b = pixel[offset+0] ;
									g = pixel[offset+1] ;
									r = pixel[offset+2] ;
									int calc = (int)Math.Sqrt( r * r + g * g + b * b ) ;
									if ( val >= 128 )
									{
										logoval3 = calc ;
										logoignore = 4 ;
									}
									else
									{
										bgval3 = calc ;
										bgignore = 4 ;
									}
									// Each pair yields the percentage by which the background
									// exceeds the logo, e.g. background 120 and logo 100 give 20.
									// The side just seen is kept and the older side is cleared, so
									// the next sample needs a fresh pixel on the other side.
									if ( logoval3 > 0 && bgval3 >= 0 )
									{
										int aaval = (int)( ( bgval3 / logoval3 - 1 ) * 100 ) ;
										aalist.Add( aaval ) ;
										if ( val >= 128 )
										{
											bgval3 = -1 ;
											bgignore = 0 ;
										}
										else
										{
											logoval3 = -1 ;
											logoignore = 0 ;
										}
									}
								}
							}
						}
						// Same sampling as the row scan, but down each inner column, so vertical
						// edges contribute too; both scans add to one list.
						for ( int xi = 1 ; xi < ( logoxsize - 1 ) ; xi++ )
						{
							bgval3 = -1 ;
							logoval3 = -1 ;
							for ( int yi = 1 ; yi < ( logoysize - 1 ) ; yi++ )
							{
								int val = logo_bitmap[xi,yi,3] ;
								if ( val == 0 || val == 255 )
								{
									if ( logoignore > 0 )
									{
										logoignore-- ;
										if ( logoignore == 0 )
										{
											logoval3 = -1 ;
										}
									}
									if ( bgignore > 0 )
									{
										bgignore-- ;
										if ( bgignore == 0 )
										{
											bgval3 = -1 ;
										}
									}

									int x = xi + logoxmin ;

									offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

									b = pixel[offset+0] ;
									g = pixel[offset+1] ;
									r = pixel[offset+2] ;
									int calc = (int)Math.Sqrt( r * r + g * g + b * b ) ;
									if ( val >= 128 )
									{
										logoval3 = calc ;
										logoignore = 4 ;
									}
									else
									{
										bgval3 = calc ;
										bgignore = 4 ;
									}
									if ( logoval3 > 0 && bgval3 >= 0 )
									{
										int aaval = (int)( ( bgval3 / logoval3 - 1 ) * 100 ) ;
										aalist.Add( aaval ) ;
										if ( val >= 128 )
										{
											bgval3 = -1 ;
											bgignore = 0 ;
										}
										else
										{
											logoval3 = -1 ;
											logoignore = 0 ;
										}
									}
								}
							}
						}
						if ( aalist.Count > 0 )
						{
							aalist.Sort() ;
							// Takes the median, drops samples that differ from it by more than
							// 10, then takes the median again. The first
							// median always survives because it differs from itself by 0, so the
							// list cannot become empty before the second index.
							logocompensation = (int)aalist[aalist.Count/2] ;
							for ( int i = ( aalist.Count - 1 ) ; i >= 0 ; i-- )
							{
								if ( Math.Abs( logocompensation - (int)aalist[i] ) > 10 )
								{
									aalist.RemoveAt( i ) ;
								}
							}
							logocompensation = (int)aalist[aalist.Count/2] ;
							numericUpDown_logocomp.Value = logocompensation ;
						}
					}

					for ( int yi = 0 ; yi < logoysize ; yi++ )
					{
						for ( int xi = 0 ; xi < logoxsize ; xi++ )
						{
							int logopercent = logo_bitmap[xi,yi,3] ;
							if ( logopercent > 0 )
							{
								// Scales the pixel by the compensation weighted by logo alpha,
								// e.g. compensation 20 gives 120 percent at alpha 255 and 110
								// percent at alpha 128 through integer division.
								int multi = 100 + ( logocompensation * logopercent / 255 ) ;

								int x = xi + logoxmin ;

								offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

								b = pixel[offset+0] ;
								g = pixel[offset+1] ;
								r = pixel[offset+2] ;

								b = b * multi / 100 ;
								g = g * multi / 100 ;
								r = r * multi / 100 ;

								// Only the upper bound is clamped here; the subtraction earlier
								// already kept values at or above zero.
								if ( b > 255 )
									b = 255 ;
								if ( g > 255 )
									g = 255 ;
								if ( r > 255 )
									r = 255 ;

								pixel[offset+0] = (byte)b ;
								pixel[offset+1] = (byte)g ;
								pixel[offset+2] = (byte)r ;
							}
						}
					}

					// Any blur selection above 0 softens the logo outline. A pixel counts as edge
					// when its four-neighbourhood mixes alpha below 128 with alpha 128 or more,
					// and neighbours outside the logo box count as below 128.
					if ( comboBox_logoblur.SelectedIndex > 0 )
					{
						for ( int yi = 0 ; yi < logoysize ; yi++ )
						{
							for ( int xi = 0 ; xi < logoxsize ; xi++ )
							{
								int cntworking = 0 ;
								int cntone = 0 ;

								if ( logo_bitmap[xi,yi,3] < 128 )
								{
									cntone++ ;
								}
								else
								{
									cntworking++ ;
								}

								if ( yi == 0 )
								{
									cntone++ ;
								}
								else
								{
									if ( logo_bitmap[xi,yi-1,3] < 128 )
									{
										cntone++ ;
									}
									else
									{
										cntworking++ ;
									}
								}

								if ( yi == ( logoysize - 1 ) )
								{
									cntone++ ;
								}
								else
								{
									if ( logo_bitmap[xi,yi+1,3] < 128 )
									{
										cntone++ ;
									}
									else
									{
										cntworking++ ;
									}
								}

								if ( xi == 0 )
								{
									cntone++ ;
								}
								else
								{
									if ( logo_bitmap[xi-1,yi,3] < 128 )
									{
										cntone++ ;
									}
									else
									{
										cntworking++ ;
									}
								}

								if ( xi == ( logoxsize - 1 ) )
								{
									cntone++ ;
								}
								else
								{
									if ( logo_bitmap[xi+1,yi,3] < 128 )
									{
										cntone++ ;
									}
									else
									{
										cntworking++ ;
									}
								}

								if ( cntworking > 0 && cntone > 0 )
								{
									int x = xi + logoxmin ;
									offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

									b = pixel[offset+0] ;
									g = pixel[offset+1] ;
									r = pixel[offset+2] ;

									// The centre pixel has weight 1 and each accepted neighbour
									// adds weight 2, so with all four accepted the sum is divided
									// by 9. Results are written in place, so later edge pixels
									// read neighbours that may already be averaged.
									int addweight = 1 ;

									if ( yi > 0 && logo_bitmap[xi,yi-1,3] % 255 == 0 || logoymin > 0 )
									{
										int offsetnew = ( ( yi - 1 + logoymin ) * xsize + x ) * 4 ;
										b += 2 * pixel[offsetnew+0] ;
										g += 2 * pixel[offsetnew+1] ;
										r += 2 * pixel[offsetnew+2] ;
										addweight += 2 ;
									}

									if ( yi < ( logoysize - 1 ) && logo_bitmap[xi,yi+1,3] % 255 == 0 || logoymax < ysize )
									{
										int offsetnew = ( ( yi + 1 + logoymin ) * xsize + x ) * 4 ;
										b += 2 * pixel[offsetnew+0] ;
										g += 2 * pixel[offsetnew+1] ;
										r += 2 * pixel[offsetnew+2] ;
										addweight += 2 ;
									}

									if ( xi > 0 && logo_bitmap[xi-1,yi,3] % 255 == 0 || logoxmin > 0 )
									{
										int offsetnew = ( ( yi + logoymin ) * xsize + ( x - 1 ) ) * 4 ;
										b += 2 * pixel[offsetnew+0] ;
										g += 2 * pixel[offsetnew+1] ;
										r += 2 * pixel[offsetnew+2] ;
										addweight += 2 ;
									}

									if ( xi < ( logoxsize - 1 ) && logo_bitmap[xi+1,yi,3] % 255 == 0 || logoxmax < xsize )
									{
										int offsetnew = ( ( yi + logoymin ) * xsize + ( x + 1 ) ) * 4 ;
										b += 2 * pixel[offsetnew+0] ;
										g += 2 * pixel[offsetnew+1] ;
										r += 2 * pixel[offsetnew+2] ;
										addweight += 2 ;
									}

									pixel[offset+0] = (byte)( b / addweight ) ;
									pixel[offset+1] = (byte)( g / addweight ) ;
									pixel[offset+2] = (byte)( r / addweight ) ;
								}
							}
						}
						// Selection 2 or above adds a five-point box average over pixels marked in
						// the alpha channel of logo_blur, bounded by the full frame size rather
						// than the logo box.
						if ( comboBox_logoblur.SelectedIndex > 1 )
						{
							for ( int yi = 0 ; yi < logoysize ; yi++ )
							{
								for ( int xi = 0 ; xi < logoxsize ; xi++ )
								{
									if ( logo_blur[xi,yi,3] > 0 )
									{
										int x = xi + logoxmin ;
										int y = yi + logoymin ;

										offset = ( y * xsize + x ) * 4 ;

										b = pixel[offset+0] ;
										g = pixel[offset+1] ;
										r = pixel[offset+2] ;
										int addweight = 1 ;

										if ( y > 0 )
										{
											int offsetnew = ( ( y - 1 ) * xsize + x ) * 4 ;
											b += pixel[offsetnew+0] ;
											g += pixel[offsetnew+1] ;
											r += pixel[offsetnew+2] ;
											addweight++ ;
										}

										if ( y < ( ysize - 1 ) )
										{
											int offsetnew = ( ( y + 1 ) * xsize + x ) * 4 ;
											b += pixel[offsetnew+0] ;
											g += pixel[offsetnew+1] ;
											r += pixel[offsetnew+2] ;
											addweight++ ;
										}

										if ( x > 0 )
										{
											int offsetnew = ( y * xsize + ( x - 1 ) ) * 4 ;
											b += pixel[offsetnew+0] ;
											g += pixel[offsetnew+1] ;
											r += pixel[offsetnew+2] ;
											addweight++ ;
										}

										if ( x < ( xsize - 1 ) )
										{
											int offsetnew = ( y * xsize + ( x + 1 ) ) * 4 ;
											b += pixel[offsetnew+0] ;
											g += pixel[offsetnew+1] ;
											r += pixel[offsetnew+2] ;
											addweight++ ;
										}

										// Averages go into logo_blur first, so every average is
										// taken from unblurred pixels before the next loop writes
										// them back.
										logo_blur[xi,yi,0] = (byte)( b / addweight ) ;
										logo_blur[xi,yi,1] = (byte)( g / addweight ) ;
										logo_blur[xi,yi,2] = (byte)( r / addweight ) ;
									}
								}
							}
							for ( int yi = 0 ; yi < logoysize ; yi++ )
							{
								for ( int xi = 0 ; xi < logoxsize ; xi++ )
								{
									if ( logo_blur[xi,yi,3] > 0 )
									{
										int x = xi + logoxmin ;

										offset = ( ( yi + logoymin ) * xsize + x ) * 4 ;

										pixel[offset+0] = logo_blur[xi,yi,0] ;
										pixel[offset+1] = logo_blur[xi,yi,1] ;
										pixel[offset+2] = logo_blur[xi,yi,2] ;
									}
								}
							}
						}
					}

					// Reports the compensation actually applied, whether it was estimated or taken
					// from the numeric box.
					label_info.Text = "The logo has been processed with compensation " + logocompensation.ToString() + "." ;
				}

				// The bits must be unlocked before the bitmap is shown or used elsewhere.
				bitmap_new.UnlockBits( bitmapData ) ;

				// The previous frame stays reachable as bitmap_alt while the processed copy
				// becomes current.
				bitmap_alt = bitmap_current ;
				bitmap_current = bitmap_new ;
				UpdateImageView( true ) ;

				SetChanges( changes + 1 ) ;
			}
			else
			if ( comboBox_fixmode.SelectedIndex == MODE_MATCH_LEVELS_GLOBAL ) // Match Levels by frame
			{
				// Source 0 matches against the stored global master points for the selected
				// channel, passed by ref; any other source matches against neighbouring frames.
				if ( comboBox_levelsfrom.SelectedIndex == 0 )
				{
					MatchLevelsGlobal( ref masterpointsglobal, comboBox_levelschannel.SelectedIndex ) ;
				}
				else
				{
					MatchLevelsGlobalNeighbours() ;
				}
			}
			else
			if ( comboBox_fixmode.SelectedIndex == MODE_MATCH_LEVELS_LOCAL ) // Match Levels by spot
			{
				// Same choice as the global mode, using the local master points instead.
				if ( comboBox_levelsfrom.SelectedIndex == 0 )
				{
					MatchLevelsLocal( ref masterpointslocal, comboBox_levelschannel.SelectedIndex ) ;
				}
				else
				{
					MatchLevelsLocalNeighbours() ;
				}
			}
			else
			if ( comboBox_fixmode.SelectedIndex == MODE_ADJUST_LEVELS ) // Adjust Levels
			{
				AdjustLevelsOfCurrent() ;
			}
			else
			if ( comboBox_fixmode.SelectedIndex == MODE_REPEAT_ACTION ) // Repeat Action
			{
				RepeatAction() ;
			}
			else
			{
				// Any fix mode not matched above falls through to the spot calculations.
				AutomaticCalculationsOfSpots() ;

				return ;
			}
		}
	}
}
