using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SOLRIVEL
{
	[RequireComponent( typeof( Camera ) )]
	public class CameraTransitions : MonoBehaviour
	{
		/// <summary>
		/// Gates the Debug.Log calls in OnResolutionChange, SetState, SaveFromCamera and
		/// LoadToCamera. Errors and save/load results are logged regardless.
		/// </summary>
		public bool DEBUG = false;
		
		// xml save/load
		public string m_XMLSaveFile = string.Empty;

		// camera
		public Camera m_camera = null;

		// camera input controller
		public Input_Camera m_cameraController = null;

		// transition state tracking
		public int m_startState = -1;
		/// <summary>
		/// Stays -1 until a play-mode transition finishes. GetCurrentState indexes m_states with it,
		/// so it needs a finished transition first; OnResolutionChange does nothing before one.
		/// </summary>
		public int m_currentState = -1;

		// user transition states
		public List<CameraTransitionState> m_states = new List<CameraTransitionState>();

		// transition time
		public float m_startTime = 0f;

		#region help_menu
		// help menu item to open the HTML documentation file
		// NOTE: HTML file name must match the name of the component
		[ContextMenu( "Help" )]
		public void Context_Help()
		{
			HelpSystem.OpenURL( this.GetType().Name );
		}
		#endregion
		

		// Use this for initialization
		void Start()
		{
			if( m_camera == null )
			{
				m_camera = Camera.main;
			}

			if( m_cameraController == null )
			{
				m_cameraController = FindObjectOfType<Input_Camera>();
			}

			// Register callback functions for GameController events
			GameController.onResolutionChange -= OnResolutionChange;
			// Unsubscribing first keeps this handler from being registered twice.
			GameController.onResolutionChange += OnResolutionChange;
		}

		void OnDestroy()
		{
			// the event is static: stop listening once this object is gone
			GameController.onResolutionChange -= OnResolutionChange;
		}


		/// <summary>
		/// Unity calls this when the component is added or reset from the inspector. It replaces
		/// m_states with two presets.
		/// </summary>
		void Reset()
		{
			string debug_message = string.Format( "[ {0} ] {1}.{2}(): ", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name );

			// The matrices follow from the fields. In perspective, m11 = 1/tan(60°/2) = 1.732 and
			// m00 = 1.732/1.41784 = 1.2216. In orthographic, m11 = 1/5 = 0.2, m00 = 0.2/1.41784 =
			// 0.14106, and m22 = -2/(1000-0.3) = -0.0020006. Both presets set use_camera_aspect,
			// so the matrices are rebuilt on load.
			string default_camera_settings =
				@"<?xml version=""1.0"" encoding=""utf-8""?>
				<ArrayOfCameraTransitionState xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
				  <CameraTransitionState>
					<name>Default Perspective</name>
					<id>0</id>
					<foldout>false</foldout>
					<duration>1</duration>
					<clearFlags>Skybox</clearFlags>
					<backgroundColor>
					  <r>0.192156866</r>
					  <g>0.3019608</g>
					  <b>0.4745098</b>
					  <a>0.0196078438</a>
					</backgroundColor>
					<cullingMask>-1</cullingMask>
					<orthographic>false</orthographic>
					<orthographicSize>5</orthographicSize>
					<fieldOfView>60</fieldOfView>
					<nearClipPlane>0.3</nearClipPlane>
					<farClipPlane>1000</farClipPlane>
					<rect>
					  <x>0</x>
					  <y>0</y>
					  <position>
						<x>0</x>
						<y>0</y>
					  </position>
					  <center>
						<x>0.5</x>
						<y>0.5</y>
					  </center>
					  <min>
						<x>0</x>
						<y>0</y>
					  </min>
					  <max>
						<x>1</x>
						<y>1</y>
					  </max>
					  <width>1</width>
					  <height>1</height>
					  <size>
						<x>1</x>
						<y>1</y>
					  </size>
					  <xMin>0</xMin>
					  <yMin>0</yMin>
					  <xMax>1</xMax>
					  <yMax>1</yMax>
					</rect>
					<depth>-1</depth>
					<aspect>1.41784036</aspect>
					<use_camera_aspect>true</use_camera_aspect>
					<useOcclusionCulling>true</useOcclusionCulling>
					<hdr>false</hdr>
					<projectionMatrix>
					  <m00>1.221612</m00>
					  <m10>0</m10>
					  <m20>0</m20>
					  <m30>0</m30>
					  <m01>0</m01>
					  <m11>1.73205078</m11>
					  <m21>0</m21>
					  <m31>0</m31>
					  <m02>0</m02>
					  <m12>0</m12>
					  <m22>-1.0006001</m22>
					  <m32>-1</m32>
					  <m03>0</m03>
					  <m13>0</m13>
					  <m23>-0.60018003</m23>
					  <m33>0</m33>
					</projectionMatrix>
				  </CameraTransitionState>
				  <CameraTransitionState>
					<name>Default Orthographic</name>
					<id>1</id>
					<foldout>false</foldout>
					<duration>3</duration>
					<clearFlags>Skybox</clearFlags>
					<backgroundColor>
					  <r>0.192156866</r>
					  <g>0.3019608</g>
					  <b>0.4745098</b>
					  <a>0.0196078438</a>
					</backgroundColor>
					<cullingMask>-1</cullingMask>
					<orthographic>true</orthographic>
					<orthographicSize>5</orthographicSize>
					<fieldOfView>60</fieldOfView>
					<nearClipPlane>0.3</nearClipPlane>
					<farClipPlane>1000</farClipPlane>
					<rect>
					  <x>0</x>
					  <y>0</y>
					  <position>
						<x>0</x>
						<y>0</y>
					  </position>
					  <center>
						<x>0.5</x>
						<y>0.5</y>
					  </center>
					  <min>
						<x>0</x>
						<y>0</y>
					  </min>
					  <max>
						<x>1</x>
						<y>1</y>
					  </max>
					  <width>1</width>
					  <height>1</height>
					  <size>
						<x>1</x>
						<y>1</y>
					  </size>
					  <xMin>0</xMin>
					  <yMin>0</yMin>
					  <xMax>1</xMax>
					  <yMax>1</yMax>
					</rect>
					<depth>-1</depth>
					<aspect>1.41784036</aspect>
					<use_camera_aspect>true</use_camera_aspect>
					<useOcclusionCulling>true</useOcclusionCulling>
					<hdr>false</hdr>
					<projectionMatrix>
					  <m00>0.1410596</m00>
					  <m10>0</m10>
					  <m20>0</m20>
					  <m30>0</m30>
					  <m01>0</m01>
					  <m11>0.2</m11>
					  <m21>0</m21>
					  <m31>0</m31>
					  <m02>0</m02>
					  <m12>0</m12>
					  <m22>-0.0020006</m22>
					  <m32>0</m32>
					  <m03>0</m03>
					  <m13>0</m13>
					  <m23>-1.0006001</m23>
					  <m33>1</m33>
					</projectionMatrix>
				  </CameraTransitionState>
				</ArrayOfCameraTransitionState>";

			if( XML.LoadObjectText<List<CameraTransitionState>>( ref m_states, default_camera_settings ) )
			{
				debug_message += "Loaded default CameraTransitions settings.";
			}
			else
			{
				debug_message += "Error loading default Camera Transition settings.";
			}

			Debug.Log( debug_message, this.gameObject );
		}


		/// <summary>
		/// Gets a state by name from the current list by name.
		/// </summary>
		/// <returns>The found CameraTransitionState, else null.</returns>
		/// <param name="state_name">State name to search for.</param>
		public CameraTransitionState GetState( string state_name )
		{
			for( int i = 0; i < m_states.Count; i++ )
			{
				// Comparison ignores case and the first match wins. A null state_name throws.
				if( state_name.ToLower() == m_states[i].name.ToLower() )
				{
					return m_states[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Gets a state by name from the current list by index
		/// </summary>
		/// <returns>The found CameraTransitionState, else null.</returns>
		/// <param name="state_index">State index to search for.</param>
		public CameraTransitionState GetState( int state_index )
		{
			if( ( state_index >= 0 ) && ( state_index < m_states.Count ) )
			{
				return m_states[state_index];
			}

			return null;
		}


		/// <summary>
		/// Find the index of a CameraTransitionState by name.
		/// </summary>
		/// <returns>The found state index, else -1.</returns>
		/// <param name="state_name">State name to search for.</param>
		public int GetStateIndex( string state_name )
		{
			for( int i = 0; i < m_states.Count; i++ )
			{
				if( state_name.ToLower() == m_states[i].name.ToLower() )
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Find the index of a CameraTransitionState by reference.
		/// </summary>
		public int GetStateIndex( CameraTransitionState state )
		{
			for( int i = 0; i < m_states.Count; i++ )
			{
				if( m_states[i] == state )
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Return the current state.
		/// </summary>
		/// <returns>CameraTransitionState of the state being used.</returns>
		public CameraTransitionState GetCurrentState()
		{
			// Needs m_currentState to be a valid index. An index of -1 or an index past the end
			// throws.
			return m_states[m_currentState];
		}
		

		/// <summary>
		/// Returns a list of strings from all assigned transition states
		/// </summary>
		public List<string> GetStateNames()
		{
			List<string> names = new List<string>();

			for( int i = 0; i < m_states.Count; i++ )
			{
				// Side effect: renumbers each id to its list index.
				m_states[i].id = i;
				names.Add( m_states[i].name );
			}

			return names;
		}


		/// <summary>
		/// Gets the state name of the assigned CameraTransitionState.
		/// </summary>
		/// <returns>The state name. Null value cases return "<none>"</returns>
		/// <param name="state">The CameraTransitionState reference to look for.</param>
		public string GetStateName( CameraTransitionState state )
		{
			if( state == null ) return "<none>";

			return state.name;
		}


		/// <summary>
		/// Adds a new default CameraTransitionState and appends it to the camera state list.
		/// </summary>
		public void AddState()
		{
			// create a new transition state
			CameraTransitionState new_state = new CameraTransitionState();

			// assign a default name
			new_state.name = "New Camera Transition State";

			// add the state to end of the list
			AddState(new_state);
		}

		/// <summary>
		/// Adds an existing CameraTransitionState and appends it to the camera state list.
		/// </summary>
		/// <param name="new_state">New state to append.</param>
		public void AddState( CameraTransitionState new_state )
		{
			// States that List.Contains already finds are not added again.
			if( !m_states.Contains( new_state ) )
			{
				m_states.Add( new_state );
			}
		}


		/// <summary>
		/// Removes a CameraTransitionState from the camera state list by name.
		/// </summary>
		/// <param name="state_name">State name to search for and remove.</param>
		public void RemoveState( string state_name )
		{
			// remove the item from list
			RemoveState( GetState( state_name ) );
		}

		/// <summary>
		/// Removes a CameraTransitionState from the camera state list by state reference.
		/// </summary>
		/// <param name="state">CameraTransitionState to remove.</param>
		public void RemoveState( CameraTransitionState state )
		{
			// An unknown name reaches here as null, which leaves the list unchanged unless it
			// holds a null entry.
			m_states.Remove( state );
		}


		#region xmlSaveFunctions
		public void Save( string filename )
		{
			if( XML.SaveObject( m_states, filename ) )
			{
				Debug.LogWarning( String.Format( "[ {0} ] {1}.{2}(): Saved to {3}", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, filename ), this.gameObject );
			}
			else
			{
				Debug.LogError( String.Format( "[ {0} ] {1}.{2}(): Error saving to {3}", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, filename ), this.gameObject );
			}
		}


		public void Load( string filename )
		{
			// m_currentState is not adjusted, so after a load it may point at a different state or
			// past the end.
			if( XML.LoadObject( ref m_states, filename ) )
			{
				Debug.LogWarning( String.Format( "[ {0} ] {1}.{2}(): Loaded from {3}", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, filename ), this.gameObject );
			}
			else
			{
				Debug.LogError( String.Format( "[ {0} ] {1}.{2}(): Error loading from {3}", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, filename ), this.gameObject );
			}
		}
		#endregion  // xmlSaveFunctions


		public void OnResolutionChange()
		{
			// Subscribed in Start, so a resolution change can come before the first completed
			// transition, with no current state to apply again.
			if( m_currentState < 0 ) return;
			CameraTransitionState current_state = GetCurrentState();
			string debug_message = string.Format( "[ {0} ] {1}.{2}( {3} ): ", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, current_state.name );

			if( !current_state.use_camera_aspect )
			{
				debug_message += "Target camera item is not set to adjust aspect ratio dynamically! ";
			}
			else
			{
				debug_message += "Camera item updated for aspect ratio! ";
			}
			
			// With use_camera_aspect, the aspect and matrix are recomputed for the new pixel size.
			// Otherwise the stored values are applied again.
			LoadToCamera( current_state );

			if( DEBUG )
			{
				debug_message += "Updating to " + m_currentState + " = " + m_states[m_currentState].name;
				Debug.Log( debug_message, gameObject );
			}
		}


		/// <summary>
		/// Sets the camera to the state with a given name.
		/// </summary>
		/// <param name="state_name">Name of the CameraTransitionState to use.</param>
		public void SetState( string state_name )
		{
			SetState( GetState( state_name ) );
		}

		/// <summary>
		/// Sets the camera to the state at a given index.
		/// </summary>
		/// <param name="state_index">Index of the CameraTransitionState to use.</param>
		public void SetState( int state_index )
		{
			SetState( GetState( state_index ) );
		}

		public void SetState( CameraTransitionState state )
		{
			string debug_message = string.Format( "[ {0} ] {1}.{2}( {3} ): ", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, GetStateName( state ) );

			if( state == null)
			{                
				return;
			}

			// check if the current and target camera matrix's are the same (orthographic, orthographic)
			if( m_camera.orthographic && state.orthographic )
			{
			}
			else
			{
				// Unless both the camera and the target are orthographic, the camera runs in
				// perspective during the blend. LoadToCamera restores state.orthographic at the
				// end.
				m_camera.orthographic = false;
			}

			if( Application.isPlaying )
			{
				// stop any transition coroutines already running
				StopAllCoroutines();

				StartCoroutine( LerpFromTo( m_camera.projectionMatrix, state.projectionMatrix, state ) );
			}
			else if( Application.isEditor )
			{
				// Coroutines do not run in edit mode, so the state is applied at once.
				LoadToCamera( state );
			}

			if( DEBUG )
			{
				Debug.Log( debug_message, this.gameObject );
			}
		}


		/// <summary>
		/// Transitions between two states: possible data corruption if
		/// overlapping requests.
		/// </summary>
		/// <returns>Coroutine enumerator.</returns>
		/// <param name="src">source matrix.</param>
		/// <param name="dest">destination matrix.</param>
		/// <param name="state">Transition state data.</param>
		IEnumerator LerpFromTo( Matrix4x4 src, Matrix4x4 dest, CameraTransitionState state )
		{
			m_startTime = Time.time;

			// A duration of zero or less skips the loop, and LoadToCamera then snaps straight to
			// the target.
			while( Time.time - m_startTime < state.duration )
			{
				float time_index = ( Time.time - m_startTime ) / state.duration;
				// The from argument is the camera's current value, not the value at the start. So
				// each frame closes time_index of the remaining gap. For example, at 0.5 a value
				// of 0 heading to 10 reaches 5, then 7.5 and so on, which is faster than linear.
				// LoadToCamera after the loop snaps to the exact values.
				m_camera.backgroundColor = Color.Lerp( m_camera.backgroundColor, state.backgroundColor, time_index );
				m_camera.orthographicSize = Mathf.Lerp( m_camera.orthographicSize, state.orthographicSize, time_index );
				m_camera.fieldOfView = Mathf.Lerp( m_camera.fieldOfView, state.fieldOfView, time_index );
				m_camera.nearClipPlane = Mathf.Lerp( m_camera.nearClipPlane, state.nearClipPlane, time_index );
				m_camera.farClipPlane = Mathf.Lerp( m_camera.farClipPlane, state.farClipPlane, time_index );
				m_camera.depth = Mathf.Lerp( m_camera.depth, state.depth, time_index );

				if( state.use_camera_aspect )
				{
					// calculate the dynamic aspect ratio
					m_camera.aspect = Mathf.Lerp( m_camera.aspect, ( (float)m_camera.pixelWidth / (float)m_camera.pixelHeight ), time_index );
				}
				else
				{
					m_camera.aspect = Mathf.Lerp( m_camera.aspect, state.aspect, time_index );
				}

				// apply the aspect ratio change to the underlying calculations
				m_camera.ResetAspect();

				Rect new_rect = new Rect( m_camera.rect );
				new_rect.x = Mathf.Lerp( new_rect.x, state.rect.x, time_index );
				new_rect.y = Mathf.Lerp( new_rect.y, state.rect.y, time_index );
				new_rect.width = Mathf.Lerp( new_rect.width, state.rect.width, time_index );
				new_rect.height = Mathf.Lerp( new_rect.height, state.rect.height, time_index );
				m_camera.rect = new_rect;
				
				if( state.use_camera_aspect )
				{
					Matrix4x4 target_matrix = new Matrix4x4();

					if( state.orthographic )
					{
						target_matrix = AssignOrthographicMatrix( m_camera );
					}
					else
					{
						target_matrix = AssignPerspectiveMatrix( m_camera );
					}

					// Rebuilt every frame from the camera's changing fields and current pixel
					// size. The start matrix src is fixed, so this matrix blend stays linear in
					// time.
					m_camera.projectionMatrix = MatrixLerp( src, target_matrix, time_index );
				}
				else
				{
					// With a fixed aspect, blends straight to the stored matrix.
					m_camera.projectionMatrix = MatrixLerp( src, dest, time_index );
				}

				// Any value that is not a special yield instruction resumes on the next frame.
				yield return 1;
			}

			// transition complete, sync state with the data 
			LoadToCamera( state );
			// Only set once a transition runs to completion. A transition cut short by
			// StopAllCoroutines never updates it.
			m_currentState = GetStateIndex( state );

			// if the Input_Camera component is active, sync the internal camera properties
			if( m_cameraController != null && m_cameraController.enabled )
			{
				// Lets the input controller take the new camera values as its baseline.
				m_cameraController.SetInitialProperties();
			}
		}
		

		/// <summary>
		/// Saves camera values to a CameraTransitionState by index into
		/// clearFlags, backgroundColor, cullingMask, orthographicSize,
		/// fieldOfView, farClipPlane, nearClipPlane, rect depth,
		/// useOcclusionCulling, hdr, projectionMatrix.
		/// </summary>
		/// <param name="index">Index of the CameraTransitionState to modify.</param>
		public void SaveFromCamera( Int32 index )
		{
			SaveFromCamera( GetState( index ) );
		}

		/// <summary>
		/// Saves camera values from a preset CameraTransitionState into
		/// clearFlags, backgroundColor, cullingMask, orthographicSize,
		/// fieldOfView, farClipPlane, nearClipPlane, rect depth,
		/// useOcclusionCulling, hdr, projectionMatrix.
		/// </summary>
		/// <param name="state">Reference to the CameraTransitionState to save and modify.</param>
		public void SaveFromCamera( CameraTransitionState state )
		{
			string debug_message = string.Format( "[ {0} ] {1}.{2}( {3} ): ", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, GetStateName( state ) );

			// Name, id, duration and use_camera_aspect are left untouched. A null state throws.
			state.clearFlags = m_camera.clearFlags;
			state.backgroundColor = m_camera.backgroundColor;
			state.cullingMask = m_camera.cullingMask;
			state.orthographic = m_camera.orthographic;
			state.orthographicSize = m_camera.orthographicSize;
			state.fieldOfView = m_camera.fieldOfView;
			state.nearClipPlane = m_camera.nearClipPlane;
			state.farClipPlane = m_camera.farClipPlane;
			state.rect = m_camera.rect;
			state.depth = m_camera.depth;
			state.aspect = m_camera.aspect;
			state.useOcclusionCulling = m_camera.useOcclusionCulling;
			state.hdr = m_camera.hdr;

			// Built from the fields rather than copied from m_camera.projectionMatrix, so the
			// stored matrix always matches them.
			if( m_camera.orthographic )
			{
				state.projectionMatrix = AssignOrthographicMatrix( m_camera );
			}
			else
			{
				state.projectionMatrix = AssignPerspectiveMatrix( m_camera );
			}
			
			if( DEBUG )
			{
				Debug.Log( debug_message, this.gameObject );
			}
		}


		/// <summary>
		/// Loads the assigned CameraTransitionState data into the camera item
		/// clearFlags, backgroundColor, cullingMask, orthographicSize, fieldOfView,
		/// farClipPlane, nearClipPlane, rect depth
		/// useOcclusionCulling, hdr, projectionMatrix
		/// </summary>
		public void LoadToCamera( int index )
		{
			LoadToCamera( GetState( index ) );
		}

		public void LoadToCamera( string state_name )
		{
			LoadToCamera( GetState( state_name ) );
		}

		public void LoadToCamera( CameraTransitionState state )
		{
			string debug_message = string.Format( "[ {0} ] {1}.{2}( {3} ): ", this.gameObject.name, this.GetType().Name, MethodBase.GetCurrentMethod().Name, GetStateName( state ) );

			if( state == null )
			{
				debug_message += "State not found\n";
				Debug.LogError( debug_message, this.gameObject );
				return;
			}

			m_camera.clearFlags = state.clearFlags;
			m_camera.backgroundColor = state.backgroundColor;
			m_camera.cullingMask = state.cullingMask;
			m_camera.orthographic = state.orthographic;
			m_camera.orthographicSize = state.orthographicSize;
			m_camera.fieldOfView = state.fieldOfView;
			m_camera.nearClipPlane = state.nearClipPlane;
			m_camera.farClipPlane = state.farClipPlane;
			// Set before pixelWidth and pixelHeight are read below, because both depend on the
			// viewport rect.
			m_camera.rect = state.rect;
			m_camera.depth = state.depth;
						
			if( state.use_camera_aspect )
			{
				// calculate the dynamic aspect ratio
				m_camera.aspect = (float)m_camera.pixelWidth / (float)m_camera.pixelHeight;

				// reset the underlying calculations
				Matrix4x4 target_matrix = new Matrix4x4();

				if( state.orthographic )
				{
					target_matrix = AssignOrthographicMatrix( m_camera );
				}
				else
				{
					target_matrix = AssignPerspectiveMatrix( m_camera );
				}

				m_camera.projectionMatrix = target_matrix;
			}
			else
			{
				m_camera.aspect = state.aspect;
				// The stored matrix is used as is, so it only matches the fields if it was saved
				// alongside them.
				m_camera.projectionMatrix = state.projectionMatrix;
			}

			m_camera.ResetAspect();

			m_camera.useOcclusionCulling = state.useOcclusionCulling;
			m_camera.hdr = state.hdr;

			if( DEBUG )
			{
				Debug.Log( debug_message, this.gameObject );
			}
		}




		/// <summary>
		/// Creates and returns an orthographic projection matrix using
		/// the current parameters in the target camera instance.
		/// </summary>
		/// <returns>Assigned projection matrix.</returns>
		public Matrix4x4 AssignOrthographicMatrix( Camera target_camera )
		{
			// Half-width is size times aspect. For example, a size of 5 at an aspect of 1.6 spans
			// x from -8 to 8 and y from -5 to 5.
			return Matrix4x4.Ortho
			(
				-target_camera.orthographicSize * target_camera.aspect,
				target_camera.orthographicSize * target_camera.aspect,
				-target_camera.orthographicSize,
				target_camera.orthographicSize,
				target_camera.nearClipPlane,
				target_camera.farClipPlane
			);
		}

		/// <summary>
		/// Creates and returns a perspective projection matrix using
		/// the current parameters in the target camera instance.
		/// </summary>
		/// <returns>Assigned projection matrix.</returns>
		public Matrix4x4 AssignPerspectiveMatrix( Camera target_camera )
		{
			// fieldOfView is the vertical angle in degrees.
			return Matrix4x4.Perspective( target_camera.fieldOfView, target_camera.aspect, target_camera.nearClipPlane, target_camera.farClipPlane );
		}


		/// <summary>
		/// Returns a new matrix lerped from one matrix to another at a specified time offset
		/// </summary>
		/// <returns>A lerped matrix.</returns>
		/// <param name="from">From starting matrix.</param>
		/// <param name="to">To ending matrix.</param>
		/// <param name="time">Time interpolation offset. Use value in range of [0:1]</param>
		public Matrix4x4 MatrixLerp( Matrix4x4 from, Matrix4x4 to, float time )
		{
			Matrix4x4 new_matrix = new Matrix4x4();

			for( int i = 0; i < 16; i++ )
			{
				// Element-wise blend over the 16 indexed entries. Mathf.Lerp clamps time to the
				// range 0 to 1.
				new_matrix[i] = Mathf.Lerp( from[i], to[i], time );
			}

			return new_matrix;
		}

		/// <summary>
		/// Reads the camera rather than the state, so it reports false while SetState has forced
		/// perspective during a blend.
		/// </summary>
		public bool IsOrthographic()
		{
			return m_camera.orthographic;
		}

		public bool IsPerspective()
		{
			return !m_camera.orthographic;
		}
	}

}
