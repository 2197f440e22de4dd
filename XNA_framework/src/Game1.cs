/*
 * Defines three vertex layouts for custom geometry and the game class that sets up the graphics
 * device and hands each frame to its components. Each vertex struct pairs its public fields with a
 * static VertexDeclaration whose byte offsets must follow the field order exactly. It exposes that
 * declaration through IVertexType so draw calls can read the layout from the vertex type itself.
 * Game1 asks for a 1280x720 multisampled back buffer, registers the scene manager and gamer
 * services as components, and lets the base Game class drive their Update and Draw each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
  public struct VertexPositionNormal : IVertexType
  {
    /// <summary>
    /// Stride of one vertex in bytes, set by the static constructor: two Vector3 values of three
    /// floats each give 6 * 4 = 24.
    /// </summary>
    public readonly static int SizeInBytes;
    public static readonly VertexDeclaration vertexDeclaration;

    VertexDeclaration IVertexType.VertexDeclaration
    {
      get { return vertexDeclaration; }
    }

    public Vector3 Position;
    public Vector3 Normal;

    public VertexPositionNormal(Vector3 position, Vector3 normal)
    {
      this.Position = position;
      this.Normal = normal;
    }

    /// <summary>
    /// Runs once per type before first use; each element's offset is the byte count of all fields
    /// before it, so Normal starts at 12, right after the three Position floats.
    /// </summary>
    static VertexPositionNormal()
    {
      VertexElement[] elements = new VertexElement[]
        {
            new VertexElement( 0, VertexElementFormat.Vector3,
                                 VertexElementUsage.Position, 0),
            new VertexElement( 12, VertexElementFormat.Vector3,
                                 VertexElementUsage.Normal, 0),
        };

      vertexDeclaration = new VertexDeclaration(elements);
      SizeInBytes = (3 + 3) * sizeof(float);
    }
  }// VertexPositionNormal

  public struct VertexPositionNormalColor : IVertexType
  {
    public readonly static int SizeInBytes;
    public static readonly VertexDeclaration vertexDeclaration;

    VertexDeclaration IVertexType.VertexDeclaration
    {
      get { return vertexDeclaration; }
    }

    public Vector3 Position;
    public Vector3 Normal;
    public Color Color;

    public VertexPositionNormalColor(Vector3 position, Vector3 normal, Color color)
    {
      this.Position = position;
      this.Normal = normal;
      this.Color = color;
    }

    static VertexPositionNormalColor()
    {
      VertexElement[] elements = new VertexElement[]
        {
            new VertexElement( 0, VertexElementFormat.Vector3,
                                 VertexElementUsage.Position, 0),
            new VertexElement( 12, VertexElementFormat.Vector3,
                                 VertexElementUsage.Normal, 0),
            new VertexElement( 24, VertexElementFormat.Color,
                                 VertexElementUsage.Color, 0),
        };

      vertexDeclaration = new VertexDeclaration(elements);
      // Color is packed into four bytes, so it sits at offset 24 right after Normal and the stride
      // comes to 24 + 4 = 28.
      SizeInBytes = (3 + 3) * sizeof(float) + sizeof(int);
    }
  }// VertexPositionNormalColor
  public struct VertexPositionNormalColorTexture : IVertexType
  {
    public readonly static int SizeInBytes;
    public static readonly VertexDeclaration vertexDeclaration;

    VertexDeclaration IVertexType.VertexDeclaration
    {
      get { return vertexDeclaration; }
    }

    public Vector3 Position;
    public Vector3 Normal;
    public Color Color;
    public Vector2 Texture;

    public VertexPositionNormalColorTexture(Vector3 position, Vector3 normal,
                         Color color, Vector2 texture)
    {
      this.Position = position;
      this.Normal = normal;
      this.Color = color;
      this.Texture = texture;
    }

    static VertexPositionNormalColorTexture()
    {
      VertexElement[] elements = new VertexElement[]
        {
            new VertexElement( 0, VertexElementFormat.Vector3,
                                 VertexElementUsage.Position, 0),
            new VertexElement( 12, VertexElementFormat.Vector3,
                                 VertexElementUsage.Normal, 0),
            new VertexElement( 24, VertexElementFormat.Color,
                                 VertexElementUsage.Color, 0),
            new VertexElement( 28, VertexElementFormat.Vector2,
                                 VertexElementUsage.TextureCoordinate, 0),
        };

      vertexDeclaration = new VertexDeclaration(elements);
      // Texture follows the four-byte Color at offset 28, and its two floats bring the stride to
      // 28 + 8 = 36.
      SizeInBytes = (3 + 3) * sizeof(float) + sizeof(int) + 2 * sizeof(float);
    }
  }// VertexPositionNormalColorTexture

  public class Game1 : Microsoft.Xna.Framework.Game
  {
    GraphicsDeviceManager graphics;
    SceneManager sceneManager;
    public Game1()
    {
      // These preferences must be set here, before the game runs, because the device manager
      // applies them when it creates the device.
      try
      {
        graphics = new GraphicsDeviceManager(this);
        graphics.PreferredBackBufferWidth = 1280;
        graphics.PreferredBackBufferHeight = 720;
        graphics.PreferMultiSampling = true;
        // MonoGame would ask for 32 samples before it knows the driver; every OpenGL 3.0 driver
        // offers at least 4.
        graphics.PreparingDeviceSettings += (sender, e) =>
          e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
        // Asset names passed to the content manager are resolved relative to this folder.
        Content.RootDirectory = "Content";

        // Create the Scene Manager component
        sceneManager = new SceneManager(this);

        // Add Components to the Components Collection
        this.Components.Add(sceneManager);
        // Components added to this collection are initialized, updated and drawn by the base Game
        // class without further calls from Game1.
        this.Components.Add(new GamerServicesComponent(this));
      }
      catch (Exception)
      {
        // The exception leads only to Exit.
        this.Exit();
      }
    }

    /// <summary>
    /// Allows the game to run logic such as updating the world,
    /// checking for collisions, gathering input, and playing audio.
    /// </summary>
    /// <param name="gameTime">Provides a snapshot of timing values.</param>
    protected override void Update(GameTime gameTime)
    {
      try
      {
        // base.Update runs Update on every enabled registered component, including the scene
        // manager; an exception from any of them ends only this frame's update, and the next frame
        // starts as usual.
        base.Update(gameTime);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// This is called when the game should draw itself.
    /// </summary>
    /// <param name="gameTime">Provides a snapshot of timing values.</param>
    protected override void Draw(GameTime gameTime)
    {
      try
      {
        // base.Draw runs Draw on every visible drawable component; an exception ends only the
        // current frame's drawing.
        base.Draw(gameTime);
      }
      catch (Exception)
      {
      }
    }
  }// Game1.cs
}
