/*
 * Maps logical coordinates onto a pixel area and double-buffers painting. The object holds a
 * logical extent Ow×Oh, a pixel area at offset Aw,Ah of size Pw×Ph set by DoPaint, a list of
 * per-region shifts, and a stack of private offsets whose sum is kept in pRx/pRy. StdInit should
 * run first so that region 0 and a base private entry exist. DoPaint then rebuilds the off-screen
 * bitmap when the size changes, runs each registered painter with this object, and copies the
 * bitmap to the target. Painters draw through PGr, using Convert, ConvertBack and DrawString.
 */
using System;
using System.Drawing;
using System.Collections;

namespace DalviRix
{
	public class PaintHelp:ICloneable
	{

		/// <summary>
		/// Stack of private offsets; AddPrivate, LeavePrivate and MovePrivate keep pRx/pRy equal to
		/// the sum of the shifts stored here.
		/// </summary>
		private ArrayList PrivReg = new ArrayList();
		private double pRx=0;
		private double pRy=0;

		/// <summary>
		/// Convert adds the shift of the first entry whose RegionNum matches the requested region.
		/// </summary>
		public class RegionStruct
		{
			public int RegionNum;
			public double XShift;
			public double YShift;


			public RegionStruct(int R,double X,double Y)
			{
				RegionNum = R;
				XShift = X;
				YShift = Y;
			}
		}
	
		/// <summary>
		/// Logical width and height that map onto the pixel area; Aw/Ah are the pixel position of
		/// that area's top-left corner.
		/// </summary>
		public double Oh=1000;
		public double Ow=2000;
		public double Ah=0;
		public double Aw=0;

		/// <summary>
		/// Set by DoPaint to the surface size minus Aw/Ah.
		/// </summary>
		public double Ph;
		public double Pw;

		public bool doAspect=false;
		/// <summary>
		/// In pocket mode no bitmap is made and painters draw straight onto the Graphics passed to
		/// DoPaint.
		/// </summary>
		public bool doPocketMode=false;

		public delegate bool PH_Comm(PaintHelp PH);
		
		/// <summary>
		/// Painters run in the order they were added; one returning false stops the later painters
		/// and skips the final copy to screen.
		/// </summary>
		public event PH_Comm Paint
		{
			add{PaintComms.Add(value);}
			remove{PaintComms.Remove(value);}
		}
		
		private ArrayList paintComms;
		private ArrayList regionList;

		public ArrayList PaintComms{get{return paintComms;}}

		public ArrayList RegionList{get{return regionList;}}

		public double PRx{get{return pRx;}}

		public double PRy{get{return pRy;}}

		private double AsOh=0;
		private double AsOw=0;

		/// <summary>
		/// AsOh/AsOw stay 0 until DoPaint has run CalcAspect, so aspect mode is only meaningful
		/// after the first paint.
		/// </summary>
		protected double COh
		{
			get
			{
				if(!doAspect)
					return Oh;
				else
					return AsOh;
			}
		}

		protected double COw
		{
			get
			{
				if(!doAspect)
					return Ow;
				else
					return AsOw;
			}
		}
		
		public void StdInit(double Ow,double Oh)
		{
			// Region 0 with zero shift guarantees the default Convert overloads find a match;
			// repeated calls add nothing here.
			if(RegionList.Count==0)
			{
				RegionList.Add(new RegionStruct(0,0,0));
			}

			this.Oh = Oh;
			this.Ow = Ow;

			if(PrivReg.Count==0)
				AddPrivate(0,0);
		}

		public void StdInit(double Ow,double Oh,PH_Comm Painter)
		{
			if(RegionList.Count==0)
			{
				RegionList.Add(new RegionStruct(0,0,0));
			}

			// Each call adds the painter again, so calling this twice with the same painter runs
			// it twice.
			PaintComms.Add(Painter);
			this.Oh = Oh;
			this.Ow = Ow;

			if(PrivReg.Count==0)
				AddPrivate(0,0);
		}

		public void AddPrivate(double x,double y)
		{
			PrivReg.Add(new RegionStruct(0,x,y));
			pRx+=x;
			pRy+=y;
		}

		/// <summary>
		/// Removes the top entry together with any MovePrivate shifts applied to it; an empty stack
		/// throws.
		/// </summary>
		public void LeavePrivate()
		{
			pRx-=((RegionStruct)(PrivReg[PrivReg.Count-1])).XShift;
			pRy-=((RegionStruct)(PrivReg[PrivReg.Count-1])).YShift;
			PrivReg.RemoveAt(PrivReg.Count-1);
		}

		public void MovePrivate(double dx,double dy)
		{
			pRx+=dx;
			pRy+=dy;
			((RegionStruct)(PrivReg[PrivReg.Count-1])).XShift+=dx;
			((RegionStruct)(PrivReg[PrivReg.Count-1])).YShift+=dy;
		}

		/// <summary>
		/// Zooms by Fac about the logical centre. Example: Ow=2000, Fac=0.5 gives dox=-500 and
		/// Ow=1000, so centre x=1000 maps to 500, still the middle.
		/// </summary>
		public void MultiplyScreen(double Fac)
		{
			double dox = -(1-Fac)/2*Ow;
			double doy = -(1-Fac)/2*Oh;
			pRx+=dox;
			pRy+=doy;
			if(PrivReg.Count>=1)
			{
				((RegionStruct)PrivReg[0]).XShift+=dox;
				((RegionStruct)PrivReg[0]).YShift+=doy;
			}
			Oh*=Fac;
			Ow*=Fac;
			foreach(RegionStruct R in RegionList)
			{
				R.XShift*=Fac;
				R.YShift*=Fac;
			}
		}

		private int IOh=0;
		private int IOw=0;
		private Image I = null;
		private Graphics pGr = null;

		public PaintHelp()
		{
			paintComms = new ArrayList();
			regionList = new ArrayList();
		}
		public Graphics PGr{get{return pGr;}}

		public void DoPaint(Graphics MainGr,int W,int H)
		{
			Pw = W-Aw;
			Ph = H-Ah;
			// The old Graphics is disposed before its image, and a new buffer is only built when
			// the size changes.
			if((IOh!=H) || (IOw!=W))
			{
				if(!doPocketMode)
				{
					if(I!=null)
					{
						pGr.Dispose();
						I.Dispose();
					}
					I = new Bitmap(W,H);
					System.GC.Collect();
					pGr = Graphics.FromImage(I);
					IOh = H;
					IOw = W;
				}
			}
			if(doPocketMode)
				pGr = MainGr;
			if(doAspect)
				CalcAspect();
			foreach(PH_Comm comm in PaintComms)
				if(!comm(this))
					return;
			if(!doPocketMode)
				MainGr.DrawImage(I,0,0);

		}
		/// <summary>
		/// Chooses a logical extent with the pixel area's proportions and the same area as Ow×Oh.
		/// Example: Ow=2000, Oh=1000, Pw=Ph=400 gives xFac≈282.8 and AsOw=AsOh≈1414, with equal
		/// pixels per unit on both axes.
		/// </summary>
		protected void CalcAspect()
		{
			double OAspRat=Ow/Oh;
			double xFac = Math.Sqrt(1/OAspRat*Pw*Ph);
			double yFac=xFac*OAspRat;
			AsOh = Oh*Ph/xFac;
			AsOw = Ow*Pw/yFac;
		}

		/// <summary>
		/// Private offsets are added only while there are fewer than two regions. Example: Ow=2000,
		/// Pw=400, Aw=10, x=1000 gives 1000/2000*400+10=210, truncated to int.
		/// </summary>
		public Point Convert(double x,double y,int R)
		{
			Point P = new Point(0,0);
			foreach(RegionStruct RS in RegionList)
			{
				if(RS.RegionNum==R)
				{
					x+=RS.XShift;
					y+=RS.YShift;
					break;
				}
			}
			if(RegionList.Count<2)
			{
				x+=pRx;
				y+=pRy;
			}
			P.X = (int)(x/COw*Pw+Aw);
			P.Y = (int)(y/COh*Ph+Ah);
			return P;

		}
		
		public int ConvertX(double x,int R)
		{
			return Convert(x,0,R).X;
			
		}
		public int ConvertY(double y,int R)
		{
			return Convert(0,y,R).Y;
		}

		public int ConvertX(double x)
		{
			return Convert(x,0,0).X;		
		}
		public int ConvertY(double y)
		{
			return Convert(0,y,0).Y;
		}

		/// <summary>
		/// Reverses Convert without region shifts: pixel 210 with the values above returns 1000.
		/// </summary>
		public PointF ConvertBack(double x,double y)
		{
			PointF PF = new PointF(0,0);
			PF.X = (float)((x-Aw)/Pw*COw);
			PF.Y = (float)((y-Ah)/Ph*COh);
			if(RegionList.Count<2)
			{
				PF.X-=(float)pRx;
				PF.Y-=(float)pRy;
			}
			return PF;
		}

		public float ConvertBackX(double x)
		{
			float X = (float)((x-Aw)/Pw*COw);
			if(RegionList.Count<2)
			{
				X-=(float)pRx;
			}
			return X;
		}
		public float ConvertBackY(double y)
		{
			float Y = (float)((y-Ah)/Ph*COh);
			if(RegionList.Count<2)
			{
				Y-=(float)pRy;
			}
			return Y;
		}

		public Rectangle Convert(double x1,double y1,double x2,double y2,int R)
		{
			return Convert(x1,y1,R,x2,y2,R);
		}
		public Rectangle Convert(double x1,double y1,int R1,double x2,double y2,int R2)
		{
			Point P1=Convert(x1,y1,R1);
			Point P2=Convert(x2,y2,R2);
			// Width or height comes out negative when the second corner lies left of or above the
			// first.
			return new Rectangle(P1.X,P1.Y,P2.X-P1.X,P2.Y-P1.Y);

		}

		public Point Convert(double x,double y)
		{
			return Convert(x,y,0);
		}

		public Rectangle Convert(double x1,double y1,double x2,double y2)
		{
			return Convert(x1,y1,0,x2,y2,0);
		}

		public Rectangle Convert(Rectangle R)
		{
			return Convert(R.Left,R.Top,0,R.Right,R.Bottom,0);
		}

		/// <summary>
		/// The lists are shallow copies, so the RegionStruct entries are shared between original
		/// and clone.
		/// </summary>
		public object Clone() {
			PaintHelp PH=Activator.CreateInstance(GetType()) as PaintHelp;
			PH.Ah=Ah;
			PH.Aw=Aw;
			PH.I=null;
			// Sizes of 0 make the clone's first DoPaint build its own buffer.
			PH.IOh=0;
			PH.IOw=0;
			PH.Oh=Oh;
			PH.Ow=Ow;
			PH.AsOh=AsOh;
			PH.AsOw=AsOw;
			PH.doAspect=doAspect;
			PH.doPocketMode=doPocketMode;
			PH.paintComms=(ArrayList)paintComms.Clone();
			PH.pGr=null;
			PH.Ph=Ph;
			PH.PrivReg=(ArrayList)PrivReg.Clone();
			PH.pRx=pRx;
			PH.pRy=pRy;
			PH.Pw=Pw;
			PH.regionList=(ArrayList)regionList.Clone();
			return PH;
		}

		/// <summary>
		/// Çeşitli Özelliklerde Etiket Çizmeye olanak veren metod.
		/// </summary>
		/// <param name="s">Etiket</param>
		/// <param name="B">Fırça</param>
		/// <param name="R">Alan</param>
		/// <param name="FontName">Font İsmi</param>
		/// <param name="SF">Etiket Formatı</param>
		public void DrawString(string s,Brush B,Rectangle R,string FontName,StringFormat SF)
		{ DrawString(s,B,R,FontName,SF,FontStyle.Regular); }
		/// <summary>
		/// Çeşitli Özelliklerde Etiket Çizmeye olanak veren metod.
		/// </summary>
		/// <param name="s">Etiket</param>
		/// <param name="B">Fırça</param>
		/// <param name="R">Alan</param>
		/// <param name="FontName">Font İsmi</param>
		public void DrawString(string s,Brush B,Rectangle R,string FontName)
		{ DrawString(s,B,R,FontName,new StringFormat(),FontStyle.Regular); }
		/// <summary>
		/// Çeşitli Özelliklerde Etiket Çizmeye olanak veren metod.
		/// </summary>
		/// <param name="s">Etiket</param>
		/// <param name="B">Fırça</param>
		/// <param name="R">Alan</param>
		public void DrawString(string s,Brush B,Rectangle R)
		{ DrawString(s,B,R,"Arial",new StringFormat(),FontStyle.Regular); }
		
		/// <summary>
		/// Çeşitli Özelliklerde Etiket Çizmeye olanak veren metod.
		/// </summary>
		/// <param name="s">Etiket</param>
		/// <param name="R">Alan</param>
		public void DrawString(string s,Rectangle R)
		{ DrawString(s,Brushes.Black,R,"Arial",new StringFormat(),FontStyle.Regular); }
		/// <summary>
		/// Çeşitli Özelliklerde Etiket Çizmeye olanak veren metod.
		/// </summary>
		/// <param name="s">Etiket</param>
		/// <param name="B">Fırça</param>
		/// <param name="R">Alan</param>
		/// <param name="FontName">Font İsmi</param>
		/// <param name="SF">Etiket Formatı</param>
		/// <param name="FS">Yazı Tarzı</param>
		public void DrawString(string s,Brush B,Rectangle R,string FontName,StringFormat SF,FontStyle FS)
		{
			// Replaces an empty string so the measured size is not zero, which would make the
			// divisions below blow up.
			if(s=="")
				s=" ";
			double Sz;
			Font F = new Font(FontName,10,FS);
			SizeF SFSz = PGr.MeasureString(s,F,10000,SF);
			F.Dispose();
			// Measures at 10pt and scales to fit both sides. Example: rectangle 200×50 with text
			// measuring 100×20 gives 20 and 25, so 20pt is used.
			Sz = R.Width/SFSz.Width*10;
			if(R.Height/SFSz.Height*10<Sz)
				Sz = R.Height/SFSz.Height*10;
			// A zero-width or zero-height rectangle gives 0, which Font rejects.
			if(Sz==0)
				Sz=0.1;
			F = new Font(FontName,(float)Sz,FS);
			PGr.DrawString(s,F,B,R,SF);
			F.Dispose();
		}

		/// <summary>
		/// Fills only the mapped pixel area, leaving the Aw/Ah margins untouched.
		/// </summary>
		public void Clear(Brush B)
		{
			PGr.FillRectangle(B,(int)Aw,(int)Ah,(int)Pw,(int)Ph);
		}
	}
}
