/*
 * Repairs the currently edited frame with a circular brush. PlaceBrush locks the current, undo,
 * previous and next bitmaps. It optionally estimates how far the brushed area moved in each
 * neighbouring frame, then turns match errors into per-neighbour weights. Each pixel inside the
 * brush radius is replaced by a weighted, motion-shifted average of the neighbours or by a local
 * interpolation, feathered toward the edge. PlaceLine, the double-click handler and RepeatAction
 * stamp PlaceBrush again and share the last_action fields. The rest shifts the whole image against
 * a fresh undo snapshot, walks frames for automatic fixing, switches panels and cycles wrapped
 * settings.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Telvetia
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Paints one brush stamp centred at (mex, mey) into bitmap_current and returns false only
        /// when blending both neighbours is rejected because their motion matches are too poor.
        /// When info is true, diagnostic text is appended to label_info. Every bitmap locked here
        /// is unlocked before returning, whether or not anything was painted.
        /// </summary>
        private unsafe bool PlaceBrush(int mex, int mey, bool info = true){
            bool ret = true;
            // One full-image rectangle is used for every lock, so a neighbour frame can only be
            // locked when its size equals xsize by ysize.
            Rectangle bounds = new Rectangle(0,0,xsize,ysize);
            int move1x=0;
            int move1y=0;
            int move3x=0;
            int move3y=0;
            // weightprev and weightnext are the weights of the previous and next frame. They start
            // at the manual limit and are later cut to zero, or scaled down by match error.
            int manlimit = (int)numericUpDown_manlimit.Value;
            int weightprev = manlimit;
            int weightnext = manlimit;
            bool ok = true;
            {
                bool transa=false;
                bool transb=false;
                // err1/err3 and move1/move3 hold the previous-frame and next-frame search results.
                // Moves left at zero mean neighbour pixels are read from the same position as the
                // brushed pixel.
                int err1 = 0;
                int steps = 0;
                int err3 = 0;
                
                byte* target = null;
                byte* source = null;
                byte* prev = null;
                byte* next = null;
                BitmapData bData = null;
                BitmapData bDataSource = null;
                BitmapData bData_prev = null;
                BitmapData bData_next = null;
                
                // The current frame stays locked read-write for the whole method, and all painting
                // writes through target.
                bData = bitmap_current.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                target = (byte*)bData.Scan0;
                
                // Without an undo snapshot the source lock simply aliases the current frame's
                // lock. The unlock step at the end checks for this, so the same lock is never
                // released twice.
                if(bitmap_undo != null){
                    bDataSource = bitmap_undo.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    source = (byte*)bData.Scan0;
                }else{
                    bDataSource = bData;
                    source = target;
                }
                
                // bitmap_prev and bitmap_next are read only after LoadSources is called, so the
                // neighbour frames this stamp uses are the ones present after that call.
                LoadSources();
                if(bitmap_prev != null){
                    // On a size mismatch the pointer stays null, and every later prev/next check
                    // then treats that neighbour as absent.
                    if(bitmap_prev.Width == xsize && bitmap_prev.Height == ysize){
                        bData_prev = bitmap_prev.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                        prev = (byte*)bData_prev.Scan0;
                    }else{
                        MessageBox.Show("The size of the previous image is different!");
                    }
                }
                if(bitmap_next != null){
                    if(bitmap_next.Width  == xsize && bitmap_next.Height == ysize){
                        bData_next = bitmap_next.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                        next = (byte*)bData_next.Scan0;
                    }else{
                        MessageBox.Show("The size of the following image is different!");
                    }
                }
                
                // Without position matching no motion search is done. A neighbour keeps weight
                // manlimit only if it is loaded and the blend mode is mix or the mode naming that
                // neighbour, and it is then read at an unshifted position.
                if(!checkBox_position.Checked){
                    if(prev==null || (comboBox_blend.SelectedIndex!=BLEND_MIX && comboBox_blend.SelectedIndex!=BLEND_SOURCE_A) ){
                        weightprev=0;
                    }
                    if(next==null || (comboBox_blend.SelectedIndex!=BLEND_MIX && comboBox_blend.SelectedIndex!=BLEND_SOURCE_B) ){
                        weightnext=0;
                    }
                }else{
                    if(prev!=null && next!=null && comboBox_blend.SelectedIndex==BLEND_MIX){
                        // The comparison window is about two thirds of the brush radius. For
                        // example, brush = 30 gives comparesize = 21.
                        int comparesize = brush*2/3+1;
                        
                        int cmx=mex;
                        int cmy=mey;
                        // The centre is clamped so the window from cmx-comparesize to
                        // cmx+comparesize-1 stays inside the image. For example, with xsize = 640
                        // and comparesize = 21, cmx is held between 21 and 619.
                        if(cmx<comparesize){
                            cmx=comparesize;
                        }
                        if(cmx>=(xsize-comparesize)){
                            cmx=(xsize-comparesize);
                        }
                        if(cmy<comparesize){
                            cmy=comparesize;
                        }
                        if(cmy>=(ysize-comparesize)){
                            cmy=(ysize-comparesize);
                        }
                        
                        
                        int diff = 0;
                        int n = ((comparesize*2)+1);
                        // The threshold allows an average difference of 5 per pixel over an n by n
                        // window. With comparesize = 21, n = 43 and lim = 43*43*5 = 9245.
                        int lim = ((n*n)*5);
                        // The loops use < rather than <=, so they cover 2*comparesize pixels per
                        // side. The per-pixel figure divides by n*n, which is slightly larger.
                        for(int yl=(cmy-comparesize); yl<(cmy+comparesize); yl++){
                            int off = (((cmx-comparesize) + (yl*xsize))*4);
                            for(int xl=(cmx-comparesize); xl<(cmx+comparesize); xl++){
                                // Each pixel adds the mean absolute difference of its B, G and R
                                // bytes, truncated by integer division. The alpha byte is ignored.
                                diff+=((Math.Abs( (*(prev + off)) - (*(next + off)) ) + Math.Abs( (*(prev + off + 1)) - (*(next + off + 1)) )+ Math.Abs( (*(prev + off + 2)) - (*(next + off + 2)) ))/3);
                                off+=4;
                            }
                        }
                        
                        if(info){
                            label_info.Text+=" difference "+diff.ToString()+" ("+(diff/n/n).ToString()+" per pixel)";
                        }
                        // If the two neighbours differ by no more than lim, no search runs: both
                        // weights stay at manlimit and both moves stay zero, so the neighbours are
                        // averaged in place.
                        if(diff>lim){
                            transa = false;
                            transb = false;
                            err1 = 0;
                            err3 = 0;
                            double f=0;
                            steps=0;
                            // Both motion searches run in parallel against the locked current
                            // frame. They share the steps variable, so the step count shown
                            // afterwards may come from either search.
                            Parallel.Invoke(
                                () => { transa = FindTranslationOfArea(bData_prev, bData, mex, mey, brush, neighbourhood, ref move1x, ref move1y, ref err1, ref steps, false );},
                                () => { transb = FindTranslationOfArea(bData_next, bData, mex, mey, brush, neighbourhood, ref move3x, ref move3y, ref err3, ref steps, false );}
                            );
                            
                            // A frame's weight falls off quadratically with its match error. With
                            // manlimit = 100 and err1 = 50, f = (50/100)^2 = 0.25, so weightprev =
                            // 25. An error of manlimit or more gives weight 0.
                            f = (manlimit - err1);
                            if(f<0){
                                f=0;
                            }
                            f/=manlimit;
                            f*=f;
                            weightprev=(int)(f*manlimit);
                            
                            if(info){
                                label_info.Text+="     move A: "+move1x.ToString()+" "+move1y.ToString()+"  e("+err1.ToString()+") s["+steps.ToString()+"] W "+weightprev.ToString();
                            }
                            
                            
                            f = (manlimit - err3);
                            if(f<0){
                                f=0;
                            }
                            f/=manlimit;
                            f*=f;
                            weightnext=(int)(f*manlimit);
                            
                            if(info){
                                label_info.Text+="     move B: "+move3x.ToString()+" "+move3y.ToString()+"  e("+err3.ToString()+") s["+steps.ToString()+"] W "+weightnext.ToString();
                            }
                            
                            // Blending is refused when either search fails or both weights drop to
                            // zero. ok = false then skips the painting block entirely, and the
                            // method returns false.
                            if(!transa || !transb || (weightprev+weightnext)==0){
                                if(info){
                                    label_info.Text+=" Can't use the average value. The neighbouring images are too different!";
                                }
                                ok = false;
                                ret = false;
                            }
                        }
                    }else{
                        // With only one usable neighbour, or a single-source blend mode, only that
                        // frame is searched. Its weight stays at manlimit whatever the match
                        // error, and the other weight is zeroed. Previous wins when both qualify.
                        if(prev != null && (comboBox_blend.SelectedIndex==BLEND_MIX || comboBox_blend.SelectedIndex==BLEND_SOURCE_A)){
                            int m1e = 0;
                            int m1s = 0;
                            // The boolean result and the error are only displayed here. A failed
                            // search does not stop painting with whatever move the call left
                            // behind.
                            FindTranslationOfArea(bData_prev, bData, mex, mey, brush, neighbourhood, ref move1x, ref move1y, ref m1e, ref m1s, false);
                            if(info){
                                label_info.Text+="     move A: "+move1x.ToString()+" "+move1y.ToString()+"  e("+m1e.ToString()+") s["+m1s.ToString()+"]";
                            }
                            weightnext=0;
                        }else if(next != null && (comboBox_blend.SelectedIndex==BLEND_MIX || comboBox_blend.SelectedIndex==BLEND_SOURCE_B)){
                            int m3e = 0;
                            int m3s = 0;
                            FindTranslationOfArea(bData_next, bData, mex, mey, brush, neighbourhood, ref move3x, ref move3y, ref m3e, ref m3s, false);
                            if(info){
                                label_info.Text+="     move B: "+move3x.ToString()+" "+move3y.ToString()+"  e("+m3e.ToString()+") s["+m3s.ToString()+"]";
                            }
                            weightprev=0;
                        }else{
                            weightprev=0;
                            weightnext=0;
                        }
                    }
                    
                }
                
                
                
                
                
                if(ok){
                    // (mx1..mx2, my1..my2) is the brush's bounding square, clamped to the image.
                    // Every loop below stays within it.
                    int mx1 = mex-brush;
                    int mx2 = mex+brush;
                    if(mx1<0){
                        mx1=0;
                    }
                    if(mx2>=xsize){
                        mx2=xsize-1;
                    }
                    int my1 = mey-brush;
                    int my2 = mey+brush;
                    if(my1<0){
                        my1=0;
                    }
                    if(my2>=ysize){
                        my2=ysize-1;
                    }
                    // The four sample corners sit at 70% of the radius on each axis, so they lie
                    // just inside the brush circle. For example, brush = 10 gives mm = 7, and the
                    // corners are about 9.9 pixels from the centre.
                    int mm = (brush*7/10);
                    if(mm<1){
                        mm=1;
                    }
                    int px1 = mex-mm;
                    int px2 = mex+mm;
                    if(px1<0){
                        px1=0;
                    }
                    if(px2>=xsize){
                        px2=xsize-1;
                    }
                    int py1 = mey-mm;
                    int py2 = mey+mm;
                    if(py1<0){
                        py1=0;
                    }
                    if(py2>=ysize){
                        py2=ysize-1;
                    }
                    // Pointers to the four corner pixels of the inner square in the current frame.
                    // Their average drives BLEND_UNIFY and their values drive the bilinear XY
                    // interpolation.
                    byte* h1 = target + ( (px1 + ( py1 * xsize ))*4 );
                    byte* h2 = target + ( (px2 + ( py1 * xsize ))*4 );
                    byte* h3 = target + ( (px1 + ( py2 * xsize ))*4 );
                    byte* h4 = target + ( (px2 + ( py2 * xsize ))*4 );
                    // Each channel averages the four corner bytes. For example, R values of 100,
                    // 110, 120 and 130 give newcolor_r = 115.
                    int newcolor_r = (*(h1+2) + *(h2+2) + *(h3+2) + *(h4+2))/4;
                    int newcolor_g = (*(h1+1) + *(h2+1) + *(h3+1) + *(h4+1))/4;
                    int newcolor_b = (*(h1+0) + *(h2+0) + *(h3+0) + *(h4+0))/4;
                    // The motion vector becomes a single linear pixel offset so it can be added
                    // straight to pos. For example, move (3, -2) with xsize 640 gives 3 - 1280 =
                    // -1277.
                    long prevtranslation = move1x+move1y*xsize;
                    long nexttranslation = move3x+move3y*xsize;
                    
                    
                    int lightnessprev = 0;
                    int lightnessnext = 0;
                    // Correcting of lightness
                    if(checkBox_lightness.Checked){
                        // mpos is the linear index of the bounding square's top-left pixel. Row m
                        // of the square is mpos + m*xsize.
                        long mpos = mx1 + (my1*xsize);
                        if(prev != null){
                            if(comboBox_blend.SelectedIndex==BLEND_MIX || comboBox_blend.SelectedIndex==BLEND_SOURCE_A){
                                // Lightness correction takes the left and right edge pixel of each
                                // brush row and records the mean of current minus neighbour
                                // brightness. lightnessprev and lightnessnext are the averages of
                                // these differences, added to every sample taken from that
                                // neighbour.
                                int[] levels = new int[2*(my2-my1)];
                                long translated = (mpos + prevtranslation);
                                long translated_off=0;
                                int total_sum=0;
                                // Rows my1 through my2-1 are sampled, so the bottom row is not
                                // included. Each row contributes two values, matching the
                                // 2*(my2-my1) divisor. For example, edges averaging 10 brighter in
                                // the current frame give lightnessprev = 10.
                                for(int m=0; m<my2-my1; m++){
                                    translated_off = m*xsize;
                                    levels[2*m+0] = (
                                      ( *(target + ((mpos + translated_off)*4)) - *(prev + ((translated + translated_off)*4)) )
                                    + ( *(target + ((mpos + translated_off)*4+1)) - *(prev + ((translated + translated_off)*4+1)) )
                                    + ( *(target + ((mpos + translated_off)*4+2)) - *(prev + ((translated + translated_off)*4+2)) )
                                    )/3;
                                    total_sum+=levels[2*m+0];
                                    
                                    // Moves from the row's left edge pixel mx1 to its right edge
                                    // pixel mx2 within the same row.
                                    translated_off+=(mx2-mx1);
                                    levels[2*m+1] = (
                                      ( *(target + ((mpos + translated_off)*4)) - *(prev + ((translated + translated_off)*4)) )
                                    + ( *(target + ((mpos + translated_off)*4+1)) - *(prev + ((translated + translated_off)*4+1)) )
                                    + ( *(target + ((mpos + translated_off)*4+2)) - *(prev + ((translated + translated_off)*4+2)) )
                                    )/3;
                                    total_sum+=levels[2*m+1];
                                }
                                lightnessprev = total_sum/(2*(my2-my1));
                            }
                        }
                        if(next != null){
                            if(comboBox_blend.SelectedIndex==BLEND_MIX || comboBox_blend.SelectedIndex==BLEND_SOURCE_B){
                                int[] levels = new int[2*(my2-my1)];
                                long translated = (mpos + nexttranslation);
                                long translated_off=0;
                                int total_sum=0;
                                for(int m=0; m<my2-my1; m++){
                                    translated_off = m*xsize;
                                    levels[2*m+0] = (
                                      ( *(target + ((mpos + translated_off)*4)) - *(next + ((translated + translated_off)*4)) )
                                    + ( *(target + ((mpos + translated_off)*4+1)) - *(next + ((translated + translated_off)*4+1)) )
                                    + ( *(target + ((mpos + translated_off)*4+2)) - *(next + ((translated + translated_off)*4+2)) )
                                    )/3;
                                    total_sum+=levels[2*m+0];
                                    
                                    translated_off+=(mx2-mx1);
                                    levels[2*m+1] = (
                                      ( *(target + ((mpos + translated_off)*4)) - *(next + ((translated + translated_off)*4)) )
                                    + ( *(target + ((mpos + translated_off)*4+1)) - *(next + ((translated + translated_off)*4+1)) )
                                    + ( *(target + ((mpos + translated_off)*4+2)) - *(next + ((translated + translated_off)*4+2)) )
                                    )/3;
                                    total_sum+=levels[2*m+1];
                                }
                                lightnessnext = total_sum/(2*(my2-my1));
                            }
                        }
                        
                        // Lightness figures are appended only while the label is shorter than 150
                        // characters. The " Lightness " prefix is used only when the label is
                        // still under 30 characters; otherwise a " / " separator is used.
                        if(label_info.Text.Length<150){
                            if(label_info.Text.Length<30){
                                label_info.Text+=" Lightness ";
                            }else{
                                label_info.Text+=" / ";
                            }
                            label_info.Text+=lightnessprev.ToString()+" "+lightnessnext.ToString();
                        }
                    }
                    
                    // Pixels within half the radius are fully replaced. Those between half and
                    // full radius are feathered into the existing pixel.
                    double avg=brush/2.0;
                    
                    for(int y=my1; y<=my2; y++){
                        // gravity_y and gravity_x run from 0 at the square's top/left edge to 1 at
                        // its bottom/right edge. They weight the interpolation modes.
                        double gravity_y = (double)(y-my1) / (my2-my1);
                        for(int x=mx1; x<=mx2; x++){
                            double gravity_x = (double)(x-mx1) / (mx2-mx1);
                            double dist = (Math.Pow(x-mex, 2) + Math.Pow(y-mey, 2));
                            dist = Math.Sqrt(dist);
                            // Only pixels inside the circle of radius brush are touched. The
                            // square's corners are skipped.
                            if(dist <= brush){
                                long pos = x+y*xsize;
                                
                                int cr=0;
                                int cg=0;
                                int cb=0;
                                
                                // Take values of previous and following images and copy them at proper places instead of place, where has been placed
                                // the brush to fix the image. Make average from 2 neighbouring images.
                                if(prev != null){
                                    if(comboBox_blend.SelectedIndex==BLEND_MIX || comboBox_blend.SelectedIndex==BLEND_SOURCE_A){
                                        if(weightprev>0){
                                            long translatedPos = pos+prevtranslation;
                                            cr += weightprev*(*(prev + (translatedPos*4+2)) + lightnessprev);
                                            cg += weightprev*(*(prev + (translatedPos*4+1)) + lightnessprev);
                                            cb += weightprev*(*(prev + (translatedPos*4+0)) + lightnessprev);
                                        }
                                    }
                                }
                                if(next != null){
                                    if(comboBox_blend.SelectedIndex==BLEND_MIX || comboBox_blend.SelectedIndex==BLEND_SOURCE_B){
                                        // Using the values from the following image
                                        if(weightnext>0){
                                            long translatedPos = pos+nexttranslation;
                                            cr += weightnext*(*(next + (translatedPos*4+2)) + lightnessnext);
                                            cg += weightnext*(*(next + (translatedPos*4+1)) + lightnessnext);
                                            cb += weightnext*(*(next + (translatedPos*4+0)) + lightnessnext);
                                        }
                                    }
                                }
                                // The neighbour colours are a weighted average by weightprev and
                                // weightnext. Clamping to 0..255 is needed only when a lightness
                                // offset was added, because raw bytes alone cannot leave that range.
                                int tp = (weightprev+weightnext);
                                // A positive total weight means at least one neighbour
                                // contributed. The interpolation and fill modes below run only
                                // when no neighbour weight applies.
                                if(tp>0){
                                    cr/=tp;
                                    cg/=tp;
                                    cb/=tp;
                                    if(lightnessprev!=0 || lightnessnext!=0){
                                        if(cr<0){
                                            cr=0;
                                        }
                                        if(cg<0){
                                            cg=0;
                                        }
                                        if(cb<0){
                                            cb=0;
                                        }
                                        if(cr>255){
                                            cr=255;
                                        }
                                        if(cg>255){
                                            cg=255;
                                        }
                                        if(cb>255){
                                            cb=255;
                                        }
                                    }
                                    
                                }else if(comboBox_blend.SelectedIndex==BLEND_INTERPOLATION_XY){
                                    cr = (byte)((1-gravity_x)*(1-gravity_y)*h1[2] + (gravity_x)*(1-gravity_y)*h2[2] + (1-gravity_x)*(gravity_y)*h3[2] + (gravity_x)*(gravity_y)*h4[2]);
                                    cg = (byte)((1-gravity_x)*(1-gravity_y)*h1[1] + (gravity_x)*(1-gravity_y)*h2[1] + (1-gravity_x)*(gravity_y)*h3[1] + (gravity_x)*(gravity_y)*h4[1]);
                                    cb = (byte)((1-gravity_x)*(1-gravity_y)*h1[0] + (gravity_x)*(1-gravity_y)*h2[0] + (1-gravity_x)*(gravity_y)*h3[0] + (gravity_x)*(gravity_y)*h4[0]);
                                }else if(comboBox_blend.SelectedIndex==BLEND_INTERPOLATION_X || comboBox_blend.SelectedIndex==BLEND_INTERPOLATION_X_R){
                                    // p1 and p2 are the left and right edge pixels of the current
                                    // row. The fill is a horizontal blend between them.
                                    long p1 = mx1+y*xsize;
                                    long p2 = mx2+y*xsize;
                                    
                                    double concrete = gravity_x;
                                    if(comboBox_blend.SelectedIndex==BLEND_INTERPOLATION_X_R){
                                        // r ranges from 0 to 1.98, and the blend factor becomes
                                        // (gravity_x + r) / 3, staying below 1. For example,
                                        // gravity_x = 0.5 and r = 1.0 give 0.5, which adds random
                                        // streaking across the row.
                                        double r = random.Next(0,100);
                                        r/=50;
                                        concrete=(concrete+r)/3;
                                    }
                                    
                                    cr = (byte)((1-concrete)*(*(target + (p1*4+2))) + concrete*(*(target + (p2*4+2))));
                                    cg = (byte)((1-concrete)*(*(target + (p1*4+1))) + concrete*(*(target + (p2*4+1))));
                                    cb = (byte)((1-concrete)*(*(target + (p1*4  ))) + concrete*(*(target + (p2*4  ))));
                                }else if(comboBox_blend.SelectedIndex==BLEND_UNIFY){
                                    // Pulls the pixel halfway toward the mean of the four corner
                                    // colours.
                                    cr = (newcolor_r + *(target + (pos*4+2)) )/2;
                                    cg = (newcolor_g + *(target + (pos*4+1)) )/2;
                                    cb = (newcolor_b + *(target + (pos*4  )) )/2;
                                }else if(comboBox_blend.SelectedIndex==BLEND_NOISE){
                                    // Make noise. Not the best option.
                                    byte rb = (byte)random.Next(0,255);
                                    // random.Next(0,255) yields 0 to 254, written as the same grey
                                    // level on all three channels.
                                    cr = rb;
                                    cg = rb;
                                    cb = rb;
                                }
                                
                                
                                // Only B, G and R are written. The pixel's alpha byte keeps its
                                // current value.
                                if(dist<=avg){
                                    *(target + ( pos*4+2 )) = (byte)cr;
                                    *(target + ( pos*4+1 )) = (byte)cg;
                                    *(target + ( pos*4   )) = (byte)cb;
                                }else{
                                    // The blend factor rises linearly from 0 at half the radius to
                                    // 1 at the full radius. For example, brush = 20 and dist = 15
                                    // give (15 - 10) / 10 = 0.5, half new colour and half existing
                                    // pixel.
                                    double concrete = dist-avg;
                                    concrete /= avg;
                                    if(concrete>1){
                                        concrete=1;
                                    }
                                    
                                    double concreted = (1-concrete)*cr + concrete*(*(target + (pos*4+2)));
                                    *(target + ( pos*4   + 2 )) = (byte)concreted;
                                    concreted = (1-concrete)*cg + concrete*(*(target + (pos*4   + 1)));
                                    *(target + ( pos*4+1 )) = (byte)concreted;
                                    concreted = (1-concrete)*cb + concrete*(*(target + (pos*4    )));
                                    *(target + ( pos*4   )) = (byte)concreted;
                                }
                            }
                        }
                    }
                    // Entries whose Manhattan distance from the brush centre is below the brush
                    // radius are dropped from localglitchlist.
                    if(localglitchlist.Count>0){
                        localglitchlist.RemoveAll(item => (Math.Abs(item.x-mex)+Math.Abs(item.y-mey)) < brush);
                    }
                }
                
                // Neighbour locks exist only if their sizes matched, so each is unlocked only when
                // its BitmapData was created.
                if(bData_prev != null){
                    bitmap_prev.UnlockBits(bData_prev);
                }
                if(bData_next != null){
                    bitmap_next.UnlockBits(bData_next);
                }
                if(bDataSource != null && bDataSource != bData){
                    bitmap_undo.UnlockBits(bDataSource);
                }
                bitmap_current.UnlockBits(bData);
                
            }
            // True unless the mix blend was rejected in the position-matching branch.
            return ret;
        }
        
        private void PlaceLine(int sx1, int sy1, int sx2, int sy2){
            // Stamps brushes roughly one brush radius apart along the segment, going from (sx2,
            // sy2) toward (sx1, sy1). Labels are suppressed. When both points coincide, dist is
            // zero, so exactly one stamp is placed before the step becomes infinite.
            double dist = Math.Sqrt(Math.Pow(sx1-sx2, 2) + Math.Pow(sy1-sy2, 2));
            double linestep = brush/dist;
            
            double position = 0;
            // position runs from 0 upward in steps of linestep. At position 0 the stamp is at the
            // second point, and it moves toward the first point as position approaches 1.
            while(position<1){
                PlaceBrush((int)Math.Round( position*sx1 + (1-position)*sx2 ), (int)Math.Round( position*sy1 + (1-position)*sy2 ), false );
                position+=linestep;
            }
        }
        
        private void DragBrush(int sx1, int sy1, int sx2, int sy2){
            // Only reports that dragging is unsupported. RepeatAction still calls this for
            // last_action 3.
            label_info.Text = "Action for dragging is not yet supported.";
        }
        
        private void label_zoom_Click(object sender, EventArgs e)
        {
            // Each click asks SetZoom for one level more than the current zoom.
            SetZoom(zoom+1, false, -1, -1);
        }
        
        private void pictureBox_DoubleClick(object sender, EventArgs e)
        {
            // The cast assumes the double-click arrives with mouse data. Only the left button
            // proceeds.
            MouseEventArgs ee = (MouseEventArgs)e;
            if(ee.Button != MouseButtons.Left){
                return;
            }
            Point coord = PictureCoords(new Point(ee.X, ee.Y));
            
            label_info.Text = "Double " + coord.X.ToString()+" x "+coord.Y.ToString();
            if(bitmap_current == null){
                return;
            }
            // Records a line action (code 2) from the double-clicked point to last_left_point2, so
            // RepeatAction can replay the same segment.
            last_action = 2;
            last_action_x1 = coord.X;
            last_action_y1 = coord.Y;
            last_action_x2 = last_left_point2.X;
            last_action_y2 = last_left_point2.Y;
            
            PlaceLine(last_action_x1, last_action_y1, last_action_x2, last_action_y2);
            
            SetChanges(changes+1);
            pictureBox.Refresh();
            
            // Ticks / 10000 converts to milliseconds. The stored click points then shift back one
            // step, so the next double-click pairs with this one.
            last_left_mouse_time = DateTime.Now.Ticks/10000;
            last_left_point2 = last_left_point;
            last_left_mouse_x=ee.X;
            last_left_mouse_y=ee.Y;
            last_left_point = PictureCoords(new Point(last_left_mouse_x, last_left_mouse_y));
        }
        
        private void RepeatAction(){
            // A snapshot is taken only if none exists, so repeated actions keep the oldest
            // snapshot. undo_changes records the change count that the snapshot corresponds to.
            if(bitmap_undo == null){
                bitmap_undo = new Bitmap(bitmap_current);
            }
            undo_changes = changes;
            button_undo.Enabled = true;
            // Action codes: 1 is a single brush stamp, 2 is a line, 3 is a drag. The change
            // counter and refresh below run for every code, including 0.
            if(last_action == 0){
                label_info.Text = "No action to repeat!";
                
            }else if(last_action == 1){
                PlaceBrush(last_action_x1, last_action_y1, true);
                
            }else if(last_action == 2){
                PlaceLine(last_action_x1, last_action_y1, last_action_x2, last_action_y2);
                
            }else if(last_action == 3){
                DragBrush(last_action_x1, last_action_y1, last_action_x2, last_action_y2);
                
            }
            
            SetChanges(changes+1);
            pictureBox.Refresh();
        }
        
        /// <summary>
        /// Shifts the whole current image by (translatex, translatey). The image is first copied
        /// into a new undo bitmap, and pixels are then read from that copy. Target pixels whose
        /// source position falls outside the image keep their existing values. For example, a shift
        /// of +5 in x leaves columns 0 to 4 unchanged.
        /// </summary>
        private unsafe void MovePicture(int translatex, int translatey){
            if(bitmap_current == null){
                return;
            }
            
            if(bitmap_undo != null){
                bitmap_undo.Dispose();
                bitmap_undo = null;
            }
            // Any earlier undo snapshot is disposed and replaced, so this move becomes the
            // undoable state.
            bitmap_undo = new Bitmap(bitmap_current);
            if(bitmap_undo == null){
                return;
            }
            
            Rectangle bounds = new Rectangle(0,0,xsize,ysize);
            
            byte* target = null;
            byte* source = null;
            BitmapData bDataTarget = null;
            BitmapData bDataSource = null;
            long translatePosition=0;
            
            bDataTarget = bitmap_current.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            target = (byte*)bDataTarget.Scan0;
            
            // Linear offset of the shift. Subtracting it from k reads the source pixel at (x -
            // translatex, y - translatey).
            translatePosition = translatex+translatey*xsize;
            
            bDataSource = bitmap_undo.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            source = (byte*)bDataSource.Scan0;
            
            for(int y=0; y<ysize; y++){
                for(int x=0; x<xsize; x++){
                    
                    // The copy happens only when the source coordinates lie inside the image,
                    // which also keeps k - translatePosition within the locked buffer.
                    if( ((x-translatex)>=0) && ((x-translatex)<xsize) && ((y-translatey)>=0) && ((y-translatey)<ysize) ){
                        
                        int k = x+y*xsize;
                        // All four bytes are copied, including alpha, unlike the brush, which
                        // writes only colour.
                        target[k*4+0] = *(source + (k-translatePosition)*4   );
                        target[k*4+1] = *(source + (k-translatePosition)*4 +1);
                        target[k*4+2] = *(source + (k-translatePosition)*4 +2);
                        target[k*4+3] = *(source + (k-translatePosition)*4 +3);
                        
                    }
                }
            }
            
            
            bitmap_current.UnlockBits(bDataTarget);
            if(bDataSource != null){
                bitmap_undo.UnlockBits(bDataSource);
            }
            pictureBox.Refresh();
            
            SetChanges(changes+1);
            label_info.Text="Moved by "+translatex.ToString()+" x "+translatey.ToString();
        }
        
        
        private void comboBox_mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 shows the manual panel and any other index shows the automatic panel.
            // resizing_in_progress stays true only while the two panels swap.
            if(((ComboBox)sender).SelectedIndex == 0){
                resizing_in_progress = true;
                flowLayoutPanel_automatic.Hide();
                flowLayoutPanel_manual.Show();
                resizing_in_progress = false;
            }else{
                resizing_in_progress = true;
                flowLayoutPanel_manual.Hide();
                flowLayoutPanel_automatic.Show();
                resizing_in_progress = false;
            }
            
        }
        
        private void label_sensitivity_Click(object sender, EventArgs e)
        {
            MouseEventArgs ee = (MouseEventArgs)e;
            if(ee.Button == MouseButtons.Left){
                // Left click raises sensitivity by 5 and right click lowers it by 5.
                // SetSensitivity wraps the result, and SetPreset(2) is called after either button.
                SetSensitivity(sensitivity+5);
            }
            if(ee.Button == MouseButtons.Right){
                SetSensitivity(sensitivity-5);
            }
            SetPreset(2);
        }
        
        private void UpdateImageView(bool swap){
            // Swap toggles the picture box between bitmap_current and bitmap_alt. Without swap,
            // the label is only resynchronised, and any image other than the current one is set to
            // bitmap_alt. With no alternate bitmap, the swap and save-preview buttons are
            // disabled.
            if(bitmap_alt != null){
                button_swapview.Enabled = true;
                button_savepreview.Enabled = true;
                if(swap){
                    if(pictureBox.Image == bitmap_current){
                        pictureBox.Image = bitmap_alt;
                        label_viewing.Text = TXT_PREVIEW;
                        button_swapview.Text = "View original";
                        
                    }else{
                        pictureBox.Image = bitmap_current;
                        label_viewing.Text = TXT_CURRENT;
                        button_swapview.Text = "View preview";
                    }
                    pictureBox.Refresh();
                }else{
                    if(pictureBox.Image != bitmap_current){
                        pictureBox.Image = bitmap_alt;
                        label_viewing.Text = TXT_PREVIEW;
                    }else{
                        label_viewing.Text = TXT_CURRENT;
                    }
                }
                
            }else{
                button_swapview.Enabled = false;
                button_savepreview.Enabled = false;
                label_viewing.Text = TXT_CURRENT;
            }
        }
        
        private void button_fixcurrent_MouseClick(object sender, MouseEventArgs e)
        {
            AutomaticCalculations();
        }
        
        private void FixNext(){
            seek_in_progress = true;
            seek_type = 1;
            // Advances one frame at a time, running AutomaticCalculations on each. It stops at the
            // last file, when seek_in_progress is cleared during DoEvents, or when pos reaches the
            // 1-based stop-at value minus one. For example, stop at 10 halts at pos 9. If pos
            // already equals that value, nothing runs.
            while(pos<fileArray.Length-1 && seek_in_progress && pos!=((int)(numericUpDown_stopat.Value)-1)){
                SetPos(pos+1);
                pictureBox.Refresh();
                label_filename.Refresh();
                AutomaticCalculations();
                Application.DoEvents();
            }
            seek_in_progress = false;
        }
        
        private void FixPrev(){
            seek_in_progress = true;
            seek_type = 1;
            // Mirror of FixNext, walking toward pos 0 with the same stop conditions.
            while(pos>0 && seek_in_progress && pos!=((int)(numericUpDown_stopat.Value)-1)){
                SetPos(pos-1);
                pictureBox.Refresh();
                label_filename.Refresh();
                AutomaticCalculations();
                Application.DoEvents();
            }
            seek_in_progress = false;
        }
        
        private void button_fixbackwards_Click(object sender, EventArgs e)
        {
            FixPrev();
        }
        private void button_fixforward_Click(object sender, EventArgs e)
        {
            FixNext();
        }
        
        private void comboBox_fixmode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Backward fixing is disabled only in MODE_FIX_POSITION.
            if(comboBox_fixmode.SelectedIndex == MODE_FIX_POSITION){
                button_fixbackwards.Enabled = false;
            }else{
                button_fixbackwards.Enabled = true;
            }
            
            // Each mode shows one settings panel. Both level-matching modes also show the
            // set-master button, and only the local variant shows the grid controls.
            if(comboBox_fixmode.SelectedIndex==MODE_MATCH_LEVELS_GLOBAL || comboBox_fixmode.SelectedIndex==MODE_MATCH_LEVELS_LOCAL){
                flowLayoutPanel_automation.Visible = false;
                flowLayoutPanel_setposition.Visible = false;
                button_setmaster.Visible = true;
                flowLayoutPanel_levels.Visible = true;
                flowLayoutPanel_fixlogo.Visible = false;
                flowLayoutPanel_adjustlevels.Visible = false;
                
                if(comboBox_fixmode.SelectedIndex==MODE_MATCH_LEVELS_GLOBAL){
                    label_grid.Visible = false;
                    numericUpDown_grid.Visible = false;
                }else{
                    label_grid.Visible = true;
                    numericUpDown_grid.Visible = true;
                }
                
            }else if(comboBox_fixmode.SelectedIndex==MODE_SET_POSITION){
                flowLayoutPanel_automation.Visible = false;
                flowLayoutPanel_setposition.Visible = true;
                button_setmaster.Visible = true;
                flowLayoutPanel_levels.Visible = false;
                flowLayoutPanel_fixlogo.Visible = false;
                flowLayoutPanel_adjustlevels.Visible = false;
                
            }else if(comboBox_fixmode.SelectedIndex==MODE_FIX_LOGO){
                flowLayoutPanel_automation.Visible = false;
                flowLayoutPanel_setposition.Visible = false;
                button_setmaster.Visible = false;
                flowLayoutPanel_levels.Visible = false;
                flowLayoutPanel_fixlogo.Visible = true;
                flowLayoutPanel_adjustlevels.Visible = false;
            }else if(comboBox_fixmode.SelectedIndex==MODE_ADJUST_LEVELS){
                flowLayoutPanel_automation.Visible = false;
                flowLayoutPanel_setposition.Visible = false;
                button_setmaster.Visible = false;
                flowLayoutPanel_levels.Visible = false;
                flowLayoutPanel_fixlogo.Visible = false;
                flowLayoutPanel_adjustlevels.Visible = true;
            }else{
                flowLayoutPanel_automation.Visible = true;
                flowLayoutPanel_setposition.Visible = false;
                button_setmaster.Visible = false;
                flowLayoutPanel_levels.Visible = false;
                flowLayoutPanel_fixlogo.Visible = false;
                flowLayoutPanel_adjustlevels.Visible = false;
            }
        }
        
        
        private void button_swapview_Click(object sender, EventArgs e)
        {
            UpdateImageView(true);
        }
        
        private void SetSensitivity(int newval){
            sensitivity = newval;
            // Values wrap within 5 to 30 rather than clamping. For example, 30 + 5 = 35 becomes 5,
            // and 5 - 5 = 0 becomes 30.
            if(sensitivity>30){
                sensitivity=5;
            }else if(sensitivity<5){
                sensitivity=30;
            }
            label_sensitivity.Text = "R" + sensitivity.ToString();
        }
        private void SetComparelimit(int newval){
            comparelimit = newval;
            // Same wrap as sensitivity, over 5 to 30.
            if(comparelimit>30){
                comparelimit=5;
            }else if(comparelimit<5){
                comparelimit=30;
            }
            label_comparelimit.Text = "C" + comparelimit.ToString();
        }
        private void SetFixlimit(int newval){
            fixlimit = newval;
            // Wraps over 5 to 25. For example, 25 + 5 becomes 5, and 5 - 5 becomes 25.
            if(fixlimit>25){
                fixlimit=5;
            }else if(fixlimit<5){
                fixlimit=25;
            }
            label_fixlimit.Text = "T" + fixlimit.ToString();
        }
        private void label_fixlimit_Click(object sender, EventArgs e)
        {
            MouseEventArgs ee = (MouseEventArgs)e;
            if(ee.Button == MouseButtons.Left){
                SetFixlimit(fixlimit+5);
            }
            if(ee.Button == MouseButtons.Right){
                SetFixlimit(fixlimit-5);
            }
            SetPreset(2);
        }
        
        private void SetDistanceA(int newval){
            distancea = newval;
            // Wraps over 0 to 64. The click handler relies on this: doubling 64 gives 128, which
            // wraps to 0.
            if(distancea>64){
                distancea=0;
            }else if(distancea<0){
                distancea=64;
            }
            label_distancea.Text = "D" + distancea.ToString();
        }
        private void label_distancea_Click(object sender, EventArgs e)
        {
            MouseEventArgs ee = (MouseEventArgs)e;
            if(ee.Button == MouseButtons.Left){
                // Left clicks cycle 0, 4, 8, 16, 32, 64 and then back to 0 through SetDistanceA's
                // wrap.
                if(distancea==0){
                    SetDistanceA(4);
                }else{
                    SetDistanceA(distancea*2);
                }
            }
            if(ee.Button == MouseButtons.Right){
                // Right clicks cycle the other way: 0 to 64, then halving down to 4, then to 0.
                if(distancea==0){
                    SetDistanceA(64);
                }else if(distancea<=4){
                    SetDistanceA(0);
                }else{
                    SetDistanceA(distancea/2);
                }
            }
            SetPreset(2);
        }
        
        private void button_savepreview_Click(object sender, EventArgs e)
        {
            SavePreviewImage();
        }
        
    }
}
